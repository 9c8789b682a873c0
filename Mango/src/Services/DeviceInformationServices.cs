/*
 * Registers this device with the server through the deviceRegister mutation, sending its model,
 * platform, idiom, type and device token. The method reports success as a bool and never throws.
 * It returns true only when the response has no errors and its deviceRegister field is true.
 * Failures are logged with LogUtil under this class's name.
 */
using System;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;

namespace Mango.Services
{
    internal static class DeviceInformationServices
    {
        #region Static Methods

        public static async Task<bool> RegisterDevice(DeviceInformation deviceInformation)
        {
            try
            {
                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"mutation deviceRegister($deviceInformation: DeviceInformationInput!) {
                                deviceRegister(deviceInformation: $deviceInformation)
                            }",
                    Variables = new
                    {
                        deviceInformation = new
                        {
                            model = deviceInformation.Model,
                            manufacturer = deviceInformation.Manufacturer,
                            name = deviceInformation.Name,
                            versionString = deviceInformation.VersionString,
                            platform = deviceInformation.Platform,
                            idiom = deviceInformation.Idiom,
                            deviceType = deviceInformation.DeviceType,
                            deviceToken = deviceInformation.DeviceToken
                        }
                    },
                    OperationName = "deviceRegister"
                });
                // GraphQL errors can come back in an otherwise normal response, so they are
                // checked before the data is read.
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(DeviceInformationServices));
                    return false;
                }
                // A missing field, a null field or data that isn't a JObject ends the chain as
                // null, and null compared with true gives false.
                return (response.Data as JObject)?.SelectToken("deviceRegister")?.ToObject<bool>() == true;
            }
            catch (Exception e)
            {
                // Network failures and values that can't become a bool land here, and the caller
                // sees false.
                LogUtil.Log(e, nameof(DeviceInformationServices));
                return false;
            }
        }

        #endregion Static Methods
    }
}
