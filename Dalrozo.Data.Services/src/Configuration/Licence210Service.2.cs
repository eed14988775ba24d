/*
 * Declares license operations: reading the Licence210 record, and checking a device and product
 * against a minimum version. It also has per-action and per-module checks of count and expiration,
 * version registration, info and error logging, and getters for the version number, client and
 * number. IParametresServeurService only returns a current date.
 */
using System;
using System.Configuration;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Utils;

namespace  Dalrozo.Data.Services.Configuration
{
    public interface ILicence210Service : IService<Licence210>
    {
        Licence210 GetLicence210();
        /// <summary>
        /// dalrozoMinVersion is the lowest version accepted for the device and product.
        /// </summary>
        void CheckLicense(string deviceId, string productName, Version dalrozoMinVersion);
        bool HasLicense(string serviceName, string actionName);
        int GetLicenceCount(LicenceModuleKey moduleKey);
        bool CheckExpirationDate(LicenceModuleKey moduleKey);
        void RegisterApplicationVersion();
        void LogInfo(string message);
        void LogError(string message);
        string GetVersionNumber();
        string GetClient();
        string GetNumber();
    }

    public interface IParametresServeurService : IService
    {
        DateTime GetCurrentDate();
    }
}
