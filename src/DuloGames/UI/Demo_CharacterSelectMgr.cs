using UnityEngine;

namespace DuloGames.UI
{
    /// <summary>
    /// Character select demo of the UI kit: remembers the character last clicked.
    /// </summary>
    public class Demo_CharacterSelectMgr : MonoBehaviour
    {
        public static Demo_CharacterSelectMgr instance;

        private Demo_CharacterSelectChar m_Selected;

        void Awake()
        {
            instance = this;
        }

        public void SelectCharacter(Demo_CharacterSelectChar character)
        {
            m_Selected = character;
        }
    }
}
