/*
 * Builds and runs the level-select screen. On Start it lays out twelve buttons in a two-by-six
 * grid and unlocks further maps on the map scroller. It then picks a current map and fills the
 * buttons from that map's progress, which is kept in Global.Self.LevelManager. Buttons 3 and 7
 * open hut panels, button 11 is the endless mode, and the other nine are the map's war levels.
 * Escape or the back button loads the Main scene.
 */
using UnityEngine;
using BTool;
using UnityEngine.UI;
using Core;
namespace UI
{
	public class PanelLevel : MonoBehaviour
	{
		public Transform btnBack;
		public Transform btnAchievement;
		public GameObject btnLevelPrefab;
		/// <summary>
		/// Fetched in Awake so it is set before Start uses it to create and unlock map items.
		/// </summary>
		internal PanelMapScroll panelLevelMapScroll;

		/// <summary>
		/// Holds all twelve grid buttons in layout order.
		/// </summary>
		private BtnLevel[] btnLevelIcons;
		/// <summary>
		/// Holds only the nine war buttons, in order, so entry i stands for level i of the current
		/// map.
		/// </summary>
		private BtnLevel[] btnLevels;

		private float leftX;
		private float rightX;

		void Awake()
		{
			this.panelLevelMapScroll = this.GetComponent<PanelMapScroll> ();
		}
		void Start()
		{
			this.transform.localPosition = Vector3.zero;

			this.CreateBtnLevelItems ();
			this.panelLevelMapScroll.CreateBtnMapItems ();

			if (Global.Self.LevelManager != null) 
			{
				// A map outside NeedRMBIndex whose nine levels are all present and whose ninth has
				// stars unlocks the next map. If that next map is in NeedRMBIndex, the one after
				// it is unlocked instead, for example map 2 done with map 3 listed unlocks map 4.
				// The bound of 12 keeps i+1 and i+2 below 12.
				for (int i = 0; i < Global.Self.LevelManager.Maps.Length; i++) 
				{
					Map map = Global.Self.LevelManager.Maps [i];
					if (!Global.Self.LevelManager.NeedRMBIndex.ContainsKey(i)) 
					{
						int count = map.Levels.Count;
						if (count == 9 && map.Levels [8].StarCount > 0 && i + 1 < 12) 
						{
							if (Global.Self.LevelManager.NeedRMBIndex.ContainsKey (i + 1)) 
							{
								if (i + 2 < 12) 
								{
									this.panelLevelMapScroll.UnlockMap (i + 2);
								}
							} 
							else 
							{
								this.panelLevelMapScroll.UnlockMap (i + 1);
							}
						}
					}
				}
					

				// A value of -1 means no map is chosen. That case, and a saved map that is closed,
				// fall back to the highest-index open map.
				if (Global.Self.LevelManager.CurrMapIndex == -1) 
				{
					ChangeToLastOpenMap ();
				} 
				else 
				{
					if (Global.Self.LevelManager.Maps [Global.Self.LevelManager.CurrMapIndex].IsOpen) 
					{
						this.SetCurrMap (Global.Self.LevelManager.CurrMapIndex);
					} 
					else 
					{
						ChangeToLastOpenMap ();
					}
				}
			}
		}

		/// <summary>
		/// Keeps the last open index it finds, or 0 when no map is open.
		/// </summary>
		void ChangeToLastOpenMap()
		{
			int index = 0;
			for (int i = 0; i < Global.Self.LevelManager.Maps.Length; i++) 
			{
				if (Global.Self.LevelManager.Maps [i].IsOpen)
					index = i;
			}
			SetCurrMap (index);
		}

		void Update()
		{
			if( Input.GetKeyUp( KeyCode.Escape ) )
			{
				BtnBackCli();
			}
		}

		internal void In()
		{
			this.gameObject.SetActive (true);
		}
		internal void Out()
		{
			if (this.gameObject.activeInHierarchy)
				this.gameObject.SetActive (false);
		}

		void CreateBtnLevelItems()
		{
			// The null check makes repeated calls build the grid only once.
			if (this.btnLevelIcons == null) 
			{
				int   warLevelIndex = 0;
				this.btnLevels = new BtnLevel[9];
				this.btnLevelIcons = new BtnLevel[12];
				int index = 0;

				for (int i = 0; i < 2; ++i) 
				{
					for (int j = 0; j < 6; ++j) 
					{
						GameObject go = GameObject.Instantiate (this.btnLevelPrefab);
						go.name = "BtnLevel_" + index;
						go.transform.SetParent (this.transform);
						BTool.FitScreen fitScreen = go.GetComponent<BTool.FitScreen> ();

						float offsetX = 0.15f;
						float offsetY = 0.28f;
						// Example: x is 0.075 + 0.15 * (j - 3), giving -0.375 for j = 0 and 0.375
						// for j = 5. y is 0.308 for row 0 and 0.028 for row 1.
						fitScreen.customPositionX = offsetX * 0.5f + offsetX * (j - 3);
						fitScreen.customPositionY = offsetY * 1.1f - offsetY * i;
						fitScreen.Refresh ();

						this.btnLevelIcons [index] = go.GetComponent<BtnLevel> ();
						// Only button 10 keeps its next-map icon. The others destroy the icon's
						// parent and clear the reference.
						if (index != 10)
						{
							GameObject.Destroy (btnLevelIcons [index].nextMapIcon.transform.parent.gameObject);
							btnLevelIcons [index].nextMapIcon = null;
						}
						if (index == 3) 
						{
							this.btnLevelIcons [index].SetType (BtnLevel.LevelType.House1);
						} 
						else if (index == 7) 
						{
							this.btnLevelIcons [index].SetType (BtnLevel.LevelType.House2);
						} 
						else if (index == 11) 
						{
							this.btnLevelIcons [index].SetType (BtnLevel.LevelType.Endless);
						} 
						else 
						{
							this.btnLevelIcons [index].SetType (BtnLevel.LevelType.War);
						}

						// Hut and endless buttons get their click handler here, and war buttons
						// get theirs on each refresh. Only the endless button is given a level
						// index, 11.
						if (index == 3 || index == 7 || index == 11) 
						{
							BTools.SetButtonParamEvent (go.transform, this.BtnLevelItemCli, this.btnLevelIcons [index]);
							if (index == 11) 
							{
								this.btnLevelIcons [index].SetLevelIndex (index);
							}
						}
						else
						{
							this.btnLevels [warLevelIndex] = this.btnLevelIcons [index];
							warLevelIndex++;
						}
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Order matters: RefreshLevelItems reads CurrMap, so the manager must switch maps first.
		/// </summary>
		internal void SetCurrMap(int index)
		{
			SceneryManager.self.SetCurrMapScenery (index);
			Global.Self.LevelManager.SetCurrMap (index);
			this.RefreshLevelItems ();
		}
		void RefreshLevelItems()
		{
			for (int i = 0; i < this.btnLevels.Length; ++i) 
			{
				// The first letter of column 4 in config row i+1 picks the colour: B, C and D use
				// Enemy.colors 1 to 3, and anything else stays green.
				string actorABC = Global.Self.LevelManager.LevelsConfig.GetDataByIndex (i + 1, 4);
				Color color = Color.green;
				if (actorABC.Substring (0, 1).Equals ("B")) 
				{
					color = Enemy.colors [1];
				}
				else if (actorABC.Substring (0, 1).Equals ("C")) 
				{
					color = Enemy.colors [2];
				}
				else if (actorABC.Substring (0, 1).Equals ("D")) 
				{
					color = Enemy.colors [3];
				}

				string pathName = Global.Self.LevelManager.GetActorPrefabPathByABC (Global.Self.LevelManager.CurrMapIndex, actorABC);
				GameObject prefab = Resources.Load (pathName, typeof(GameObject)) as GameObject;

				SkeletonAnimation actorAnim = prefab.GetComponent<SkeletonAnimation> ();

				// Played levels show their stars. The next level opens with zero stars only if the
				// level before it has stars, and every later level stays locked.
				if (i < Global.Self.LevelManager.CurrMap.Levels.Count) 
				{
					this.btnLevels [i].SetContent (true, actorAnim, color, Global.Self.LevelManager.CurrMap.Levels [i].StarCount);
				} 
				else if (i == Global.Self.LevelManager.CurrMap.Levels.Count) 
				{
					if (Global.Self.LevelManager.CurrMap.Levels [i - 1].StarCount > 0) 
					{
						this.btnLevels [i].SetContent (true, actorAnim, color, 0);
					} 
					else 
					{
						this.btnLevels [i].SetContent (false, null, color, 0);
					}
				} 
				else 
				{
					this.btnLevels [i].SetContent (false, null, color, 0);
				}
				BTools.SetButtonParamEvent (btnLevels [i].transform, this.BtnLevelItemCli, this.btnLevels [i]);
				
				this.btnLevels [i].SetLevelIndex (i);
			}

			for (int j = 0; j < this.btnLevelIcons.Length; ++j) 
			{
				// A hut or endless button opens once the button just before it has stars.
				if (j == 3 || j == 7 || j == 11) 
				{
					if (this.btnLevelIcons [j - 1].StarCount > 0) 
					{
						this.btnLevelIcons [j].SetContent (true, null, Color.white, 0);
					} 
					else 
					{
						this.btnLevelIcons [j].SetContent (false, null, Color.white, 0);
					}
				}
			}
		}

		void BtnLevelItemCli(bool isDown, object btnLevel)
		{
			// Acts only on release. A locked button plays the error sound and returns without
			// further sound.
			if (!isDown) 
			{
				BtnLevel btn = (BtnLevel)btnLevel;
				if (!btn.IsOpen) 
				{
					SoundManager.Self.Err ();
					return;
				}

				if (btn.Type == BtnLevel.LevelType.House1) 
				{
					this.Out ();
					SceneLevel.self.panelAlchemistHut.In ();
				} 
				else if (btn.Type == BtnLevel.LevelType.House2) 
				{
					this.Out ();
					SceneLevel.self.panelHonorHut.In ();
				} 
				else if (btn.Type == BtnLevel.LevelType.War || btn.Type == BtnLevel.LevelType.Endless) 
				{
					// The War scene loads only if SetCurrLevel produced a current level. The click
					// sound below plays either way.
					Global.Self.LevelManager.CurrMap.SetCurrLevel (btn.Index);
					if (Global.Self.LevelManager.CurrMap.CurrLevel != null) 
					{
						GotoWar ();
					}
				}
				SoundManager.Self.OpenWindow_BtnNormal ();
			}
		}

		void GotoWar()
		{
			BTool.BTools.FadeLoadLevel("War", true );
		}

		public void BtnBackCli()
		{
			BTool.BTools.FadeLoadLevel("Main", true );
			SoundManager.Self.CloseWindow_BtnBack ();
		}
	}
}
