using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void CapturedFlagScoresForItsTeam()
    {
        Open("domination_mode");
        Get<FlagManager>("FlagManager").max_score = 3;
        Run("touch P3 Planetoid2");
        Wait(2.5);
        Assert.Equal(2, Get<Flag>("Flag2").owner);
        Wait(2);
        Assert.True(Get<FlagManager>("FlagManager").scores[1] > 0);
    }
}
