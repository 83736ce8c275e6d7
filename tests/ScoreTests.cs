/*
 * Checks that a score sent from the end screen shows up on the title screen's board. Each test
 * starts its own score server and routes HTTP through it, then stops it on dispose.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine.UI;
using Xunit;
using static Play;

// The score URL reaches the score server's stand-in, started here on a free loopback port and set as
// the HTTP proxy.
public class ScoreTests : IDisposable
{
    readonly ScoreServer server = new ScoreServer(0);

    /// <summary>
    /// HttpClient instances without a proxy of their own go through this one, so the score request
    /// reaches the local server.
    /// </summary>
    public ScoreTests() => HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{server.Port}");

    public void Dispose() => server.Stop();

    static void Send(string name)
    {
        (GManager.finalGold, GManager.finalHouse, GManager.finalTime) = (500, 2, 42);
        Load("Endgame");
        Run("70", "1 Vertical=-1", "12", "1 Submit", "type " + name, "click submit");
        Assert.Contains("text state: Submitting...", Program.Status());
        // One more frame lets the request finish and the status change to sent.
        Run("1");
        Assert.Contains("text state: Score submitted !", Program.Status());
        Run("31");
        Assert.False(Scenes.endGame.panelSendScore.activeSelf);
    }

    static string Board()
    {
        Load("Title");
        var board = All<Title>().Single().Score.GetComponentInChildren<Text>();
        Run("1 Vertical=-1", "1 Submit");
        // board.text is read after the menu steps, so the status must match the board as shown.
        Assert.Contains("text board: " + board.text, Program.Status());
        return board.text;
    }

    [Fact]
    public void AScoreSentFromTheEndScreenStandsOnTheTitleBoard()
    {
        Send("Robin");
        Assert.Equal("Robin  700  42 sec", Board());
    }

    [Fact]
    public void ANameOfOneCharacterOrNoneGoesInAsAAA()
    {
        Send("R");
        Send("");
        // Two equal sends give two identical lines, each joined by a newline.
        Assert.Equal("AAA  700  42 sec\nAAA  700  42 sec", Board());
    }
}
