/*
 * Marks a class with a name and the name of its parent container, both stored as plain strings
 * that can be read or reassigned through properties.
 */
using System;

namespace SysFramework.Tools.SysMVPCommon
{
    /// <summary>
    /// Only classes can carry this attribute, and since AllowMultiple is left at its default of
    /// false, each class can carry it at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NavigationInfoAttribute : Attribute
    {
        #region Fields

        private string name;
        private string parentcontainer;

        #endregion

        #region Properties
        
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ParentContainer
        {
            get { return parentcontainer; }
            set { parentcontainer = value; }
        }
        #endregion
        #region Constractor
        /// <summary>
        /// Both values go through the property setters without checks, so null or empty strings are
        /// stored as given.
        /// </summary>
        public NavigationInfoAttribute(string name,string parentcontainer)
        {
            Name = name;
            ParentContainer = parentcontainer;
        }
        #endregion
    }
}
