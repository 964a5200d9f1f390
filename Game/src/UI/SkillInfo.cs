using UnityEngine;
using UnityEngine.UI;
using Core;

namespace UI
{
    /// <summary>
    /// The skill window of the equipment panel: the skill's icon on the background of its level,
    /// its level, its description and the value at that level.
    /// </summary>
    public class SkillInfo : MonoBehaviour
    {
        public Image bg;
        public Image icon;
        public Text levelText;
        public Text valueText;
        /// <summary>
        /// One description per Skill.explainIndex.
        /// </summary>
        public GameObject[] explains;

        internal void SetContent(Skill skill)
        {
            bg.sprite = (Sprite)Resources.Load(skill.GetBgSpritePath(true), typeof(Sprite));
            icon.sprite = (Sprite)Resources.Load(skill.iconPath, typeof(Sprite));
            levelText.text = "Lv." + skill.Level;
            valueText.text = "" + skill.SkillValue[skill.Level - 1];
            for (int i = 0; i < explains.Length; i++)
            {
                explains[i].SetActive(i == skill.explainIndex);
            }
        }
    }
}
