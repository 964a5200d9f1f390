/*
 * Shows the current enemy's Spine head by copying its skeleton data and tint, or hides it when
 * there is no enemy.
 */
using UnityEngine;
using Core;

namespace UI
{
    internal class EnemyStateHead : MonoBehaviour
    {
        private SkeletonAnimation skeletonAnimation;
        private MeshRenderer meshRenderer;

        private float scaleX;

        private void Awake()
        {
            skeletonAnimation = GetComponent<SkeletonAnimation>();
            meshRenderer = GetComponent<MeshRenderer>();
            // Kept as the unflipped width so the sign can be set from it on every enemy change.
            scaleX = transform.localScale.x;
        }

        internal void ChangeCurrEnemyHead(Actor actor)
        {
            // The cast throws for an actor that is not an Enemy; null passes and takes the hide
            // branch.
            Enemy enemy = (Enemy)actor;

            if (enemy != null)
            {
                Vector3 scale = transform.localScale;
                // Exact type check, so only Enemy_Monster itself keeps scaleX; any other type,
                // subclasses included, is mirrored.
                if (enemy.GetType() != typeof(Enemy_Monster))
                {
                    scale.x = -scaleX;
                }
                else
                {
                    scale.x = scaleX;
                }
                transform.localScale = scale;

                skeletonAnimation.skeletonDataAsset = enemy.anim.skeletonDataAsset;

                skeletonAnimation.Reset();
                skeletonAnimation.skeleton.R = enemy.actorConfig.color.r;
                skeletonAnimation.skeleton.G = enemy.actorConfig.color.g;
                skeletonAnimation.skeleton.B = enemy.actorConfig.color.b;
                meshRenderer.enabled = true;

            }
            else
            {
                meshRenderer.enabled = false;
            }

        }
    }
}
