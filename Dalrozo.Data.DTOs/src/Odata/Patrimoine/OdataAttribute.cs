/*
 * Property attribute that holds a display name, allowed at most once per property; the DTOs use it
 * to label fields with French captions.
 */
using System;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class OdataAttribute : Attribute
    {
        private string displayName;

        public OdataAttribute(string displayName)
        {
            this.displayName = displayName;
        }

        public virtual string DisplayName
        {
            get
            {
                return displayName;
            }
        }
    }
}
