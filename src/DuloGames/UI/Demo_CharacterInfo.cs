using System;

namespace DuloGames.UI
{
    /// <summary>
    /// Data of one selectable character of the UI kit's character select demo.
    /// </summary>
    [Serializable]
    public class Demo_CharacterInfo
    {
    }
}
