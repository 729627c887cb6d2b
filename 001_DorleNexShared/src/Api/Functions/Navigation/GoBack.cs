/*
 * Defines goBack, which tells the web content to navigate backwards. It adds no parameters and
 * sets no Action; it only marks itself overridable. Its description directs the page to answer
 * through didGoBack.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class GoBack : AMFunctionDefinition
    {
        public GoBack()
        {
            JSName = "goBack";
            Description = "Will tell the web content to navigate backwards.  Once the call has been dealt with call didGoBack to update the harness";
            FunctionType = JSName.ToLower();

            IsOverridable = true;
        }

        public GoBack(string Category):this()
        {
            this.Category = Category;
        }
    }
}
