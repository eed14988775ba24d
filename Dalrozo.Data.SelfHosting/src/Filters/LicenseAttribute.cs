using System;

namespace Dalrozo.Data.SelfHosting
{
    /// <summary>
    /// Names the licence module (on a controller) or the operation (on an action) an API element
    /// belongs to. CheckLicenseAttribute lets the request through when Bypass is set, and when the
    /// first argument of the controller's attribute is "OpenData".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class LicenseAttribute : Attribute
    {
        public LicenseAttribute()
        {
        }

        public LicenseAttribute(string name)
            : this(name, true)
        {
        }

        public LicenseAttribute(string name, bool required)
        {
            Name = name;
            Required = required;
        }

        /// <summary>
        /// Module or operation name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Second positional argument of the attribute; the filter does not read it.
        /// </summary>
        public bool Required { get; private set; }

        /// <summary>
        /// Lets every request to the controller or action through without a licence check.
        /// </summary>
        public bool Bypass { get; set; }
    }
}
