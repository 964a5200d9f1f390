/*
 * Drives one equipment slot in the UI: a background, an icon, a "new" dot, a star marker, a gou
 * image and an outline. SetContent is the main entry: a null equip hides the images, while a real
 * equip is stored, stamped with this slot's index, mapped to a profession from its Id and given
 * its sprites, after which the new dot and star marker are refreshed. ContentChangeToNewEquip
 * wraps SetContent in a grow-and-shrink animation whose end unlocks the package of whichever scene
 * is running. Select swaps the gou sprite, and SelectEquipEvent shows the outline only on the slot
 * that was passed in.
 */
using UnityEngine;
using Core;
using UnityEngine.UI;
using BTool;

namespace UI
{
	public class EquipItem : MonoBehaviour 
	{
		public Image bg;
		public Image icon;
        public Image outline;
        public Image outline2;
		public Image newPoint;
        public Image haveStarIcon;
        public Image gou;

        /// <summary>
        /// Written only by Select in this class, so it tracks the last value given to Select, not
        /// the outline state.
        /// </summary>
        internal bool beSelect = false;

        /// <summary>
        /// -1 means no position; any other value is copied into the equip's indexInTable by
        /// SetContent, so it must be set before SetContent runs.
        /// </summary>
        internal int itemIndex = -1;

        private Item_Equip currEquip;
        internal Item_Equip CurrEquip
        {
            get
            {
                return currEquip;
            }
        }
        /// <summary>
        /// Set from the equip Id in SetContent; stays Warrior until a non-null equip arrives and
        /// keeps its last value when null is passed.
        /// </summary>
        internal Actor.Profession profession = Actor.Profession.Warrior;

        void Awake()
        {
            // Unity objects test false when unassigned, so optional images left empty in the
            // inspector are skipped rather than throwing.
            if (outline)
            {
                outline.enabled = false;
            }
            if (outline2) 
            {
                outline2.enabled = false;
            }
            if (haveStarIcon) 
            {
                haveStarIcon.enabled = false;

            }
            if (gou) 
            {
                gou.enabled = false;
            }
        }
        internal void SetContent(Item_Equip equip)
		{   
            currEquip = equip;
			// An empty slot keeps currEquip as null, so RefreshNewPoint and RefreshHaveStar must
			// not be called on it, as both read CurrEquip.
			if (equip == null)
			{
				bg.enabled = false;
				icon.enabled = false;
                if (haveStarIcon)
                {
                    haveStarIcon.enabled = false;
                }
                if (newPoint)
                {
                    newPoint.enabled = false;
                }
                if (gou) 
                {
                    gou.enabled = false;

                }
			}
			else
			{
				if (itemIndex != -1){
					currEquip.indexInTable = itemIndex;
				}
                if (!this.gameObject.activeSelf) 
                {
                    this.gameObject.SetActive(true);
                }

                // The second character of the Id picks the profession, so the Id needs at least
                // two characters; for an Id such as "x4..." the character "4" gives Warrior, "5"
                // gives Asassin, and any value other than 1, 2, 4 or 5 gives Priest.
                string professionStr = currEquip.Id.Substring(1, 1);

                if ((professionStr.Equals("1"))||(professionStr.Equals("4"))) 
                {
                    profession = Actor.Profession.Warrior;
                }
                else if ((professionStr.Equals("2")) || (professionStr.Equals("5"))) 
                {
                    profession = Actor.Profession.Asassin;
                }
                else 
                {
                    profession = Actor.Profession.Priest;
                }

				bg.enabled = true;
                // Resources.Load returns null for a missing path, and the cast then leaves the
                // Image with no sprite.
                bg.sprite = Resources.Load(currEquip.BgSpritePath, typeof(Sprite)) as Sprite;
                icon.enabled = true;
                icon.sprite = Resources.Load(currEquip.IconSpritePath, typeof(Sprite)) as Sprite;

                // Both refreshes read CurrEquip, so they run only after currEquip has been
                // assigned above.
                RefreshNewPoint();
                RefreshHaveStar();
			}
		}
		internal void Select(bool selected)
		{
			beSelect = selected;
            if (selected)
            {
                // Only the sprite changes here; whether gou is visible is left to Awake and
                // SetContent.
                gou.sprite = Resources.Load("UI/3429", typeof(Sprite)) as Sprite;
            }
            else 
            {
                gou.sprite = Resources.Load("UI/3428", typeof(Sprite)) as Sprite;
            }
		}
		
		internal void RefreshNewPoint()
		{
            if (newPoint)
            {
                newPoint.enabled = !CurrEquip.hadSeen;
                if (newPoint.enabled)
                {
                    // Enabling the Image alone shows nothing while its GameObject is inactive, so
                    // the object is switched on as well.
                    if (!newPoint.gameObject.activeSelf)
                    {
                        newPoint.gameObject.SetActive(true);
                    }
                }
            }
		}
		internal void ContentChangeToNewEquip(Item_Equip newEquip)
		{
            if (newEquip == null)
            {
                SetContent(null);
                return;
            }

            // The sprites are set at twice their size and then shrunk back to one over 0.1, which
            // gives the swap a pop; SetContent below loads the same sprites again and records the
            // new equip.
            BTools.Scale(bg.transform, new Vector3(2, 2, 2));
            BTools.Scale(icon.transform, new Vector3(2, 2, 2));
            bg.enabled = true;
            bg.sprite = Resources.Load(newEquip.BgSpritePath, typeof(Sprite)) as Sprite;
            icon.enabled = true;
            icon.sprite = Resources.Load(newEquip.IconSpritePath, typeof(Sprite)) as Sprite;
            BTools.Scale(bg.transform, Vector3.one, 0.1F);
            // Only the icon's animation carries the ScaleEnd callback, so the package is unlocked
            // once, when the icon finishes.
            BTools.Scale(icon.transform, Vector3.one, 0.1F, ScaleEnd);

            SetContent(newEquip);

		}

        private void ScaleEnd()
        {
            // SceneMain is checked first, so its equip panel's package wins when both scenes
            // exist; if neither exists, nothing is unlocked.
            if (SceneMain.self != null)
            {
                SceneMain.self.panelEquip.package.Lock(false);
                SceneMain.self.panelEquip.package.isChangeEquip = false;
            }
            else if (SceneLevel.self != null) 
            {
                SceneLevel.self.package.Lock(false);
                SceneLevel.self.package.isChangeEquip = false;
            }
        }


        internal void SelectEquipEvent(EquipItem beSelectPanelEquip)
        {
            if (beSelectPanelEquip == this)
            {
                // The outline's GameObject is switched on first, because enabling the Image on an
                // inactive object would not show it.
                if (!outline.IsActive())
                {
                    outline.gameObject.SetActive(true);
                }
                if (outline)
                {
                    outline.enabled = true;
                }
            }
            else
            {
                if (outline)
                {
                    outline.enabled = false;
                }

            }
        }

        private void RefreshHaveStar()
        {
            if (haveStarIcon) 
            {
                haveStarIcon.enabled = CurrEquip.HasStar;
                if (haveStarIcon.enabled)
                {
                    // activeInHierarchy is also false when a parent is inactive, and
                    // SetActive(true) here only switches on this object itself.
                    if (!haveStarIcon.gameObject.activeInHierarchy)
                    {
                        haveStarIcon.gameObject.SetActive(true);
                    }
                    haveStarIcon.sprite = Resources.Load("UI/3426", typeof(Sprite)) as Sprite;
                }
            }
        }
	}
}
