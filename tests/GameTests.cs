using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    //starts the game and plays the lines; returns the last status line
    static string Play(params string[] lines)
    {
        Program.Start();
        return More(lines);
    }

    static string More(params string[] lines)
    {
        string status = null;
        foreach (var line in lines) status = Program.Run(line);
        return status;
    }

    [Fact]
    public void MenuButtonsLeadToTheFirstLevelAndAHitAtZeroScoreEndsTheGame()
    {
        Assert.StartsWith("scene: M1Level1 | level: 1 | score: 0 |",
            Play("click Menu triggerMenuBehavior 1", "click MissionSelect StartMission", "click Intro startGame"));
        Assert.DoesNotContain("ship:", More("hit Enemy"));
        Assert.StartsWith("scene: M1Level1", More("wait 2.9"));
        Assert.StartsWith("scene: GameOver", More("wait 0.2"));
    }
}
