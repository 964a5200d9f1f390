/*
 * Moves a projectile effect each update and reports trigger contacts with actors on the side
 * opposite its attacker. SetInfo arms it with an attacker, speed and callback, restarts the effect
 * and enables both the script and the collider. Leaving the screen by more than one unit, or
 * touching any trigger while canTrough is false, disables both again, so the same instance can be
 * armed again with another SetInfo call.
 */
namespace Core
{
	[UnityEngine.RequireComponent(typeof(UnityEngine.BoxCollider2D))]
	public class EffectFly : BTool.BMonoBehaviour
	{
		internal delegate void OnTriggerDelegate(Actor target);

		internal OnTriggerDelegate OnTriggerEvent;

		private UnityEngine.Transform trans;
		private BTool.EffectPlayer effectPlayer;
		private Actor attacker;
		public float speed = 5.0f;
		public bool canTrough = true;

		private void Awake()
		{
			this.trans = this.transform;
			// Forced to a trigger so contacts arrive through OnTriggerEnter2D rather than as
			// physical collisions.
			base.collider2D.isTrigger = true;
			this.effectPlayer = base.GetComponent<BTool.EffectPlayer>();
		}

		protected override void BUpdate()
		{
			base.BUpdate();
			// Translate works in local space, so the object's rotation decides the direction of
			// travel.
			this.trans.Translate(UnityEngine.Vector3.right * this.speed * UnityEngine.Time.deltaTime);

			if (this.trans.position.x > BTool.BTools.ScreenSides[2].x + 1 || this.trans.position.x < BTool.BTools.ScreenSides[0].x - 1)
			{
				this.SetEnable(false);
				if (this.effectPlayer)
				{
					this.effectPlayer.Stop();
				}
			}
		}

		internal virtual void OnTriggerEnter2D(UnityEngine.Collider2D other)
		{
			if (OnTriggerEvent != null)
			{
				ActorConfig actorConfig = other.GetComponent<ActorConfig>();
				if (actorConfig && actorConfig.Actor.isHero != this.attacker.isHero)
				{
					OnTriggerEvent(actorConfig.Actor);
				}
			}
			if (!canTrough)
			{
				this.SetEnable(false);
				if (this.effectPlayer)
				{
					this.effectPlayer.loop = false;
				}
			}
		}

		internal void SetInfo(Actor attacker, float speed, OnTriggerDelegate OnTriggerEvent)
		{
			this.attacker = attacker;
			this.OnTriggerEvent = OnTriggerEvent;
			this.speed = speed;
			this.effectPlayer.loop = true;
			this.effectPlayer.Play();
			this.SetEnable(true);
		}

		private void SetEnable(bool enable)
		{
			this.enabled = enable;
			this.collider2D.enabled = enable;
		}
	}
}
