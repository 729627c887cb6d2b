/*
 * Defines updateTicket (type updateticket) as an overridable function with no Action and no
 * callback parameter. It declares just three values, in this order: ticket, installId and
 * deviceType.
 */
using DorleNex.Shared.DTO.Functions;

namespace DorleNex.Shared.Api.Functions.Authorisation
{
    public class UpdateTicket : AMFunctionDefinition
    {
        public UpdateTicket()
        {
            JSName = "updateTicket";
            Description = "Called by the harness with the new ticket, installation id and device type";
            FunctionType = JSName.ToLower();
            IsOverridable = true;

            Parameters.Add(new AMFParameterDefinition("ticket", "The new security ticket"));
            Parameters.Add(new AMFParameterDefinition("installId", "The installation id of the device"));
            Parameters.Add(new AMFParameterDefinition("deviceType", "The type of device"));
        }

        public UpdateTicket(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
