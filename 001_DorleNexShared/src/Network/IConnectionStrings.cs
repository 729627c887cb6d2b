/*
 * Declares the web-service and identity-server URIs, plus switching and reading the current
 * operation mode.
 */
using DorleNex.Shared.DTO.Enums;
using System;

namespace DorleNex.Shared.Network
{
	public interface IConnectionStrings
	{
		Uri WebServiceUri { get; }
		Uri IdentityServerUri { get; }

		void ChangeMode(OperationMode mode);
		OperationMode GetCurrentMode();
	}
}
