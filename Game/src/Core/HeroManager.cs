/*
 * Builds the three-hero party and keeps the values the party shares: one hp pool, rage, extra hp,
 * a death flag and the current extra-hp buff. Create returns the single instance held in a static
 * field. CreateHeros clones the warrior, assasin and priest templates and sums their cloth HP into
 * hpMax. It then resets the shared values, lines the heroes up to the left and hands the front
 * hero to WarManager. ChangePos rotates the front hero to the back while the party is alive.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Core
{
    class HeroManager
    {
        static HeroManager self;
        protected float moveSpeed;

        internal List<Actor> actors;
        internal bool hasDie;
        internal int rage;
        internal float hp;
        internal int rageMax = 300;
        /// <summary>
        /// The initial 10 only holds until CreateHeros, which resets hpMax to 0 and sums the cloth
        /// HP of all three clones.
        /// </summary>
        internal float hpMax = 10f;
        internal float hpExtra;
        internal Buff currGainHPExtraBuff;
        HeroManager() { }
        internal static HeroManager Create()
        {
            if (self == null)
            {
                self = new HeroManager();
            }

            // Recomputed on every Create. The factor 0.002 makes the heroes move about 6.7 times
            // faster than enemies at 0.0003.
            self.moveSpeed = Screen.width * 0.002f;
            return self;
        }



        internal float MoveSpeed
        {
            get { return moveSpeed * Time.deltaTime; }
        }

        internal void CreateHeros()
        {
            actors = new List<Actor>();
            actors.Add(Global.Self.warrior.Clone());
            actors.Add(Global.Self.assasin.Clone());
            actors.Add(Global.Self.priest.Clone());
            hpMax = 0;
            for (int i = 0; i < actors.Count; i++)
            {
                actors[i].CreateObject(false);
                // Reading currCloth here relies on CreateObject having run first for this actor.
                hpMax += actors[i].currCloth.HP;
            }

            // Runs after the HP sum, so hp starts at the full total.
            InitActorInfo();

            for (int i = 0; i < actors.Count; i++)
            {
                if (i == 0)
                {
                    Vector3 pos = actors[i].trans.position;
                    // The front hero is set in world space one body width left of x = 0. The
                    // others are set in local space further left.
                    pos.x = -actors[i].BodySize.x;
                    actors[i].trans.position = pos;
                }
                else
                {
                    Actor previousActor = actors[i - 1];
                    Vector3 pos = actors[i].trans.localPosition;
                    // Mirrors the enemy layout to the left. Example: previous at -2 with width 2
                    // and this width 1 gives -2 - 1 - 1.2 = -4.2.
                    pos.x = (previousActor.trans.localPosition.x) - (previousActor.BodySize.x * 0.5f) - (actors[i].BodySize.x * 1.2f);
                    actors[i].trans.localPosition = pos;
                }
            }

            WarManager.self.CurrHero = actors[0];
            WarManager.self.Move(true);
        }

        private void InitActorInfo()
        {
            hasDie = false;
            rage = 0;
            hpExtra = 0;
            hp = hpMax;
            currGainHPExtraBuff = null;
        }

        internal void ChangePos()
        {
            // Only the shared hasDie flag is checked. With a single hero the list is left as it
            // is, and that hero still gets EscapeMsg.
            if (!hasDie)
            {

                WarManager.self.Move(true);
                ListChangeFirstToEnd();
                WarManager.self.CurrHero.currState.EscapeMsg();
                WarManager.self.CurrHero = actors[0];
            }
        }

        void ListChangeFirstToEnd()
        {
            if (actors.Count > 1)
            {
                // Rotates by copying, so [A, B, C] becomes [B, C, A]. The field is then replaced
                // with the copy.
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
