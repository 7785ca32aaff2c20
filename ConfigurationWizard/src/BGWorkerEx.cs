namespace ConfigurationWizard
{
    /// <summary>
    /// Starts with option None and an empty value so the fields are never null.
    /// </summary>
    public class ChosenOption
    {
        public configType option;
        public string     value;

        public ChosenOption()
        {
            option = configType.None;
            value = "";
        } 
    }

    /// <summary>
    /// All fields start as empty strings rather than null.
    /// </summary>
    public class Account
    {
        public string name;
        public string description;
        public string id;

        public Account()
        {
            id = "";
            name = "";
            description = "";
        }
    }

    /// <summary>
    /// Both fields are left at their defaults, so op stays null until it is assigned.
    /// </summary>
    public class BGResult
    {
        public ChosenOption op;
        public bool          res;

        public BGResult()
        {
        }
    }

    /// <summary>
    /// window position struction.
    /// </summary>
    public class Rect
    {
        /// <summary>
        /// left pos
        /// </summary>
        public int Left;
        /// <summary>
        /// right pos
        /// </summary>
        public int Right;
        /// <summary>
        /// bottom pos
        /// </summary>
        public int Bottom;
        /// <summary>
        /// top pos
        /// </summary>
        public int Top;

        /// <summary>
        /// constructor function.
        /// </summary>
        public Rect()
        {
            Left = Right = Bottom = Top = 0;
        }
    }
}
