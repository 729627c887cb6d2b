/*
 * Returns the installation id, which may be null.
 */
using System;
namespace DorleNex.Shared.DTO.Responses
{
    public class RegisterDeviceResponse
    {
        public Guid? InstallationId { get; set; }
    }
}
