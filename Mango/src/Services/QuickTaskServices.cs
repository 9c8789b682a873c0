using System;
using System.Threading.Tasks;
using Mango.Helpers;
using Mango.Utils;

namespace Mango.Services
{
    internal static class QuickTaskServices
    {
        #region Fields

        private static string FileStorageBaseURL => Secrets.Server == null ? Secrets.BlobStorageBaseURL : Secrets.Server + "/files";

        #endregion Fields

        #region Static Methods

        /// <summary>
        /// A quick task's attached file from the file storage, or null when it cannot be read.
        /// </summary>
        public static async Task<byte[]> GetAttachmentFromBlobStorage(string fileName)
        {
            try
            {
                return await GraphQLService.Client.GetByteArrayAsync(FileStorageBaseURL + "/" + Uri.EscapeDataString(fileName));
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(QuickTaskServices));
                return null;
            }
        }

        #endregion Static Methods
    }
}
