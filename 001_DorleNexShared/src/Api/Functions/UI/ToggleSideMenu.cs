/*
 * Defines toggleSideMenu, which sets the side menu's visibility from a true/false argument and
 * reports the menu's visible state to the callback. Its action resolves IUIApi on every call and
 * forwards to HandleSetMenuVisibility.
 */
using System;
using System.Collections.Generic;
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Functions.UI
{
    public class ToggleSideMenu : AMFunctionDefinition
    {
        public ToggleSideMenu()
        {
            JSName = "toggleSideMenu";
            Description = "Toggles the visibility of the side menu on the harness";
            // The type is the fixed string "togglemenu", not the lowercased JS name.
            FunctionType = "togglemenu";
            Action = (container, handler, parameters) => container.NewContainer.Get<IUIApi>().HandleSetMenuVisibility(handler, parameters);
            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("visible", "Should the side menu be visble(true/false)"));

            // The callback receives the menu's visible state rather than a success flag.
            JSCallBackParameters.Add(new AMFParameterDefinition("state", "Visible state of the menu"));

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Toggle Side Menu", "function(state){alert(state);}, 'true'" }
            };
        }

        public ToggleSideMenu(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
