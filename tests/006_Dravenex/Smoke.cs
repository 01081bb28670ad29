using Xunit;
namespace Tests.Dravenex
{
    public class Smoke { [Fact] public void Runs() { Assert.True(true); } }
}
