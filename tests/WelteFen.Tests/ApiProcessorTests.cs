/*
 * Checks that a function request naming no known function is answered with ErrorCode.Error through
 * the page's DidCompleteFunction.
 */
using System.Collections.Generic;
using DorleNex.Shared.Api;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Providers;
using Xunit;

namespace WelteFen.Tests
{
    public class ApiProcessorTests
    {
        class Page : IAMFFunctionDelegate
        {
            public List<ActionResult> Results { get; } = new List<ActionResult>();

            public void DidCompleteFunction(ActionResult result) => Results.Add(result);
        }

        [Fact]
        public void AnUnknownFunctionAnswersWithAnError()
        {
            var page = new Page();

            new ApiProcessor(IocContainer.Current).HandleFunctionRequest(page, "amsapi://nav/nosuchfunction?x=1");

            // Indexing Results[0] needs the answer to have arrived before HandleFunctionRequest
            // returned; an empty list fails the test with an exception.
            Assert.Equal(ErrorCode.Error, page.Results[0].ErrorID);
        }
    }
}
