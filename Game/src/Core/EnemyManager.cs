/*
 * Brings the current level's enemy group into a fight and keeps its order. Create returns the
 * single instance held in a static field. EnemysIn runs the CreateEnemys coroutine on
 * Scenery.self. After the delay, the coroutine takes the current group, spawns its actors, lines
 * them up and hands the front actor to WarManager. ChangePos later rotates the front actor to the
 * back. Destroy only clears the static field, so the next Create builds a fresh instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    class EnemyManager
    {
        static EnemyManager self;
        protected float moveSpeed;
        internal List<Actor> actors;
        internal Actor lastActor;
        EnemyManager() { }
        internal static EnemyManager Create()
        {
            if (self == null)
            {
                self = new EnemyManager();
            }

            // Recomputed on every Create, even when the instance already exists, so it follows the
            // current screen width.
            self.moveSpeed = Screen.width * 0.0003f;
            return self;
        }
        internal float MoveSpeed
        {
            // Turns the base speed into a distance for this frame by scaling it with the frame's
            // delta time.
            get { return moveSpeed * Time.deltaTime; }
        }

        internal void EnemysIn(float delay)
        {
            Scenery.self.StartCoroutine(CreateEnemys(delay));
        }
        IEnumerator CreateEnemys(float delay)
        {
            yield return new WaitForSeconds(delay);//实现敌人动态出现，首先是正在进入，delay时间后答应出视觉效果

            // This is the level's own list object, so ListRemoveActor changes that group until
            // ListChangeFirstToEnd swaps in a copy.
            actors = Global.Self.LevelManager.CurrMap.CurrLevel.CurrGroup;

            // Every actor's object is created before the placing loop runs, because that loop
            // reads trans of the previous actor as well as the current one.
            for (int i = 0; i < actors.Count; i++)
            {
                actors[i].CreateObject(false);
            }

            for (int i = 0; i < actors.Count; i++)
            {
                // The front actor is placed in world space, one body width beyond ScreenSides[2].
                // The others are placed in local space behind it.
                if (i == 0)
                {
                    Vector3 pos = actors[i].trans.position;
                    pos.x = (BTool.BTools.ScreenSides[2].x + actors[i].BodySize.x);
                    actors[i].trans.position = pos;
                }
                else
                {
                    Actor previousActor = actors[i - 1];
                    Vector3 pos = actors[i].trans.localPosition;
                    // Gap is half the previous body plus 1.2 of this body. Example: previous at 10
                    // with width 2 and this width 1 gives 10 + 1 + 1.2 = 12.2.
                    pos.x = (previousActor.trans.localPosition.x) + (previousActor.BodySize.x * 0.5f) + (actors[i].BodySize.x * 1.2f);
                    actors[i].trans.localPosition = pos;
                }
            }


            // The group must hold at least one actor, because both actors[0] and the last element
            // are read here.
            WarManager.self.CurrEnemy = actors[0];
            lastActor = actors[actors.Count - 1];
            WarManager.self.Move(true);//会循环移动
            if (Global.Self.LevelManager.CurrMap.CurrLevel.type == Level.Type.Endless)
                LevelManager.endlessLevelBaseScale += LevelManager.endlessLevelBaseScaleAdd;//每次无尽模式，给怪物属性加成

        }

        internal void ListRemoveActor(Actor actor)
        {
            if(actors.Contains(actor))
            actors.Remove(actor);
        }

        internal void ChangePos()
        {
            // Does nothing when the current enemy is dead or is the only one left.
            if (!WarManager.self.CurrEnemy.HasDie && actors.Count > 1)
            {
                WarManager.self.Move(true);
                ListChangeFirstToEnd();
                // The old front actor gets EscapeMsg before CurrEnemy is moved to the new head of
                // the list.
                WarManager.self.CurrEnemy.currState.EscapeMsg();
                WarManager.self.CurrEnemy = actors[0];
            }
        }


        void ListChangeFirstToEnd()
        {
            if (actors.Count > 1)
            {
                // Builds a rotated copy, so [A, B, C] becomes [B, C, A]. The field then points at
                // the copy instead of the level's group list.
                List<Actor> newActors = new List<Actor>();
                for (int i = 1; i < actors.Count; i++)
                {
                    newActors.Add(actors[i]);
                }

                newActors.Add(actors[0]);
                actors = newActors;
            }

        }

        internal void Destroy()
        {
            self = null;
        }
    }
}
