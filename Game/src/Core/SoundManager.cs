/*
 * Maps game events to fixed sound resource paths, played through one BPlayerManager. The Self
 * property builds the single instance on first access, and its constructor creates the player
 * manager. The music methods pass a path and a flag to PlayMusic, while the effect methods each
 * pass one path to PlaySound.
 */
using BTool;

namespace Core
{
    public class SoundManager
    {
        static SoundManager self;
        BPlayerManager bPlayerManager;
        SoundManager() 
        {
            bPlayerManager = BPlayerManager.Create();
        }
        internal static SoundManager Self
        {
            get
            {
                // Lazy: nothing is created until the first access.
                if(self == null)
                {
                    self = new SoundManager();
                }
                return self;
            }
        }

        internal void PlayMainMenuMusic()
        {
            // Menu and war music pass true as the second argument, while win and lose music pass
            // false.
            bPlayerManager.PlayMusic("Sounds/8101",true);
        }
        internal void PlayWarMusic()
        {
            bPlayerManager.PlayMusic("Sounds/8102",true);
        }
        internal void PlayWinMusic()
        {
            bPlayerManager.PlayMusic("Sounds/8103",false);
        }
        internal void PlayLoseMusic()
        {
            bPlayerManager.PlayMusic("Sounds/8104", false);
        }

        /// <summary>
        /// Pause and resume are forwarded straight to the player manager.
        /// </summary>
        internal void PauseMusic()
        {
            bPlayerManager.PauseMusic();
        }
        internal void ResumeMusic()
        {
            bPlayerManager.ResumeMusic();
        }

        /// <summary>
        /// Each effect method serves the UI events named in it, so those events share one sound
        /// path.
        /// </summary>
        internal void OpenWindow_BtnNormal()
        {
            bPlayerManager.PlaySound("Sounds/8201");
        }

        internal void CloseWindow_BtnBack()
        {
            bPlayerManager.PlaySound("Sounds/8202");
        }

        internal void StarInlay_StarUpgrade_EquipUpgrade()
        {
            bPlayerManager.PlaySound("Sounds/8203");
        }
        internal void StarUnload_StarDowngrade()
        {
            bPlayerManager.PlaySound("Sounds/8204");
        }
        internal void PutOnEquip_RefreshPackage()
        {
            bPlayerManager.PlaySound("Sounds/8205");
        }
        internal void SellAndGainGold_CloseResultWindow()
        {
            bPlayerManager.PlaySound("Sounds/8206");
        }
        internal void OpenStarBox()
        {
            bPlayerManager.PlaySound("Sounds/8207");
        }
        internal void GainItem_CraftedItem_GetAchievementStar()
        {
            bPlayerManager.PlaySound("Sounds/8208");
        }
        internal void WindowPushIn()
        {
            bPlayerManager.PlaySound("Sounds/8209");
        }
        internal void WindowPushOut()
        {
            bPlayerManager.PlaySound("Sounds/8210");
        }
        internal void Err()
        {
            bPlayerManager.PlaySound("Sounds/8211");
        }
    }
 }
