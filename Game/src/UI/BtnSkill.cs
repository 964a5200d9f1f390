/*
 * Fills a skill button with the skill's background sprite (GetBgSpritePath called with false) and,
 * when an icon Image is assigned, its icon.
 */
using UnityEngine;
using Core;
using UnityEngine.UI;

namespace UI
{
    public class BtnSkill : MonoBehaviour
    {
        public Image bg;
        public Image icon;

        internal void SetContent(Skill skill)
        {
            bg.sprite = (Sprite)Resources.Load(skill.GetBgSpritePath(false), typeof(Sprite));
            if (icon)
                icon.sprite = (Sprite)Resources.Load(skill.iconPath, typeof(Sprite));
        }

    }
}
