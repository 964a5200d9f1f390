/*
 * Scrolls the battle backdrop. On each update it shifts moveCtrlObj sideways by moveSpeed. While
 * moving, moveSpeed follows the hero group's speed. Otherwise it only eases toward the current
 * hero, and WarManager switches between the two modes through Move.
 */
using BTool;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// 战斗背景
	/// </summary>
	internal class Scenery : BMonoBehaviour
	{
		internal static Scenery self;

		internal float offsetX;

		internal float moveSpeed = 0;

		internal Transform trans;

		private bool canMove;

                public Transform moveCtrlObj;

		private void OnDestroy()
		{
			self = null;
			trans = null;
            moveCtrlObj = null;
			WarManager.self = null;
		}

		private void Awake()
		{
			self = this;
			trans = transform;
			FitScreen black = trans.FindChild("Black").GetComponent<FitScreen>();
			black.customPositionY = 0.19f;
			black.Refresh();
		}

		protected override void BUpdate ()
		{
			base.BUpdate ();
			
			if (WarManager.self != null)
			{
				if (canMove)
				{
					//背景移动速度
					moveSpeed = -WarManager.self.heroManager.MoveSpeed;

					//跟随最前面的英雄
					if(WarManager.self.CurrHero != null)
					{
						// This adds a correction of 5% of the offset between the current hero and
						// -BodySize.x. For example, a hero at x = 2 with width 1 adds (-1 - 2) *
						// 0.05 = -0.15 per update.
						moveSpeed +=  (-WarManager.self.CurrHero.BodySize.x - WarManager.self.CurrHero.trans.position.x) * 0.05f;
					}
				}
				else
				{
					if (WarManager.self.CurrHero != null)
					{
						moveSpeed = (-WarManager.self.CurrHero.BodySize.x - WarManager.self.CurrHero.trans.position.x) * 0.05f;
					}
				}
				
				//移动
                moveCtrlObj.localPosition += new Vector3(moveSpeed, 0, 0);
			}
		}

		/// <summary>
		/// 背景移动
		/// </summary>
		/// <param name="isMoving"><c>true</c> starts moving, <c>false</c> stops.</param>
		internal void Move(bool isMoving)
		{
			canMove = isMoving;
			// Zeroing matters when there is no current hero, because the stopped branch then
			// leaves moveSpeed untouched.
			if (!canMove){ moveSpeed = 0; }
		}
	}
}
