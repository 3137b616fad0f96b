// Stand-in for the DuloGames UI kit's character select demo (its manager and character data): the
// manager keeps the character last selected and prints it, as the demo's selection would show.
using System;
using UnityEngine;

namespace DuloGames.UI
{
    [Serializable]
    public class Demo_CharacterInfo
    {
    }

    public class Demo_CharacterSelectMgr : MonoBehaviour
    {
        public static Demo_CharacterSelectMgr instance;

        public MonoBehaviour Selected { get; private set; }

        void Awake()
        {
            instance = this;
        }

        public void SelectCharacter(MonoBehaviour character)
        {
            Selected = character;
            Console.WriteLine("Demo_CharacterSelectMgr: selected " + character.name);
        }
    }
}
