using UnityEngine;
using BTool;
using Core;

namespace UI
{
    public class DialogPause : MonoBehaviour
    {
        public GameObject newIcon;

        /// <summary>
        /// Stops the battle and the music; the play button undoes both, the exit button resumes
        /// the battle only to end it.
        /// </summary>
        public void GamePause()
        {
            SceneWar.self.warManager.GamePlay(false);

            SoundManager.Self.PauseMusic();
        }

        internal void Init()
        {
            // The marker shows only while the player has not yet shared.
            newIcon.SetActive(!Global.Self.HasShare);
        }
        public void BtExitCli()
        {
            GetComponent<Window>().Out();
            // Play has to resume first so that GameOver runs while the battle is active.
            SceneWar.self.warManager.GamePlay(true);

            if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Endless)
            {
                SceneWar.self.warManager.GameOver(true, 0);
            }
            else
            {
                SceneWar.self.warManager.GameOver(false, 0);
            }
        }

        public void BtPlayCli()
        {
            GetComponent<Window>().Out();
            SceneWar.self.warManager.GamePlay(true);
            SoundManager.Self.ResumeMusic();
        }
    }

}
