using UnityEngine;

namespace com.ootii.Base
{
    /// <summary>
    /// Event handler for a change in the GUID
    /// </summary>
    /// <param name="rOldGUID">Original GUID</param>
    /// <param name="rNewGUID">New GUID</param>
    public delegate void GUIDChangedDelegate(string rOldGUID, string rNewGUID);

    /// <summary>
    /// Interface for an object that receives add/remove instance
    /// events from the BaseObjectBank.
    /// </summary>
    public interface IBaseObject
    {
        /// <summary>
        /// The GUID for the object
        /// </summary>
        string GUID
        {
            get;
            // A public setter lets the GUID be replaced; GUIDChangedDelegate carries old and new
            // values.
            set;
        }

        /// <summary>
        /// Unique key assigned to the object
        /// </summary>
        string Name
        {
            get;
            // Name also has a setter; this interface does not enforce uniqueness.
            set;
        }

        /// <summary>
        /// Generate a GUID and return the value
        /// </summary>
        string GenerateGUID();
    }
}
