using Xunit;

namespace InteractiveFiction.Model.Tests
{
    public class WorldTests
    {
        /// <summary>
        /// Has no body or assertions, so this test always passes.
        /// </summary>
        [Fact]
        public void WorldIsCreatedCorrectly()
        {

        }
    }
}
