using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameManagerTests
{
    [Fact]
    public void CentsToStringFormatsCentsDollarsAndHundreds()
    {
        GameManager GM = new GameObject("GameManager").AddComponent<GameManager>();

        Assert.Equal("$:00,05", GM.CentsToString(5));
        Assert.Equal("$:12,34", GM.CentsToString(1234));
        Assert.Equal("$:123,00", GM.CentsToString(12300));
    }
}
