/*
 * Drives the console host's scene as a player would: each test builds a fresh board in a field
 * initializer, sends clicks through Play.Click, reads the scripts' Debug.Log messages from a
 * redirected console, and checks Play.Draw against EngineTests.Draw of the engine state held by
 * boardSelecter.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starting, selecting, moving and capturing, through the scene and the clicks as examples/Play
/// makes them; each test builds a fresh scene, and the tests of one class never run in parallel.
/// </summary>
public class SceneTests
{
    const string Opening = "rnbqkbnr\npppppppp\n........\n........\n........\n........\nPPPPPPPP\nRNBQKBNR\n";
    readonly GameObject board = Play.BuildScene();
    readonly StringWriter log = new StringWriter();

    public SceneTests()
    {
        // Field initializers run before this body, so anything logged while BuildScene runs goes
        // to the previous output, not into log.
        Console.SetOut(log);
    }

    boardSelecter.boardState State
    {
        get { return board.GetComponent<boardSelecter>().currentState; }
    }

    GameObject Selected
    {
        get { return board.GetComponent<BoardState>().selectedPiece; }
    }

    static void Clicks(params int[] squares)
    {
        // The arguments are read as x, y pairs, one click per pair, and each click ends its frame.
        for (int i = 0; i < squares.Length; i += 2)
        {
            Play.Click(squares[i], squares[i + 1]);
        }
    }

    [Fact]
    public void StartDrawsTheEnginesOpening()
    {
        Assert.Equal(Opening, Play.Draw());
        Assert.Equal(Opening, EngineTests.Draw(State));
    }

    [Fact]
    public void AClickSelectsAPiece()
    {
        Play.Click(5, 2);
        Assert.Equal("WhitePawn5", Selected.name);
        Assert.Contains("Selected WhitePawn5", log.ToString());
    }

    [Fact]
    public void ALegalMoveRedrawsTheBoardAndClearsTheSelection()
    {
        Clicks(5, 2, 5, 4);
        Assert.Contains("Move from 5 2 to 5 4", log.ToString());
        Assert.Equal("rnbqkbnr\npppppppp\n........\n........\n....P...\n........\nPPPP.PPP\nRNBQKBNR\n", Play.Draw());
        Assert.Equal(EngineTests.Draw(State), Play.Draw());
        // The comparison uses Unity's == operator, under which a destroyed piece also counts as
        // null; Assert.Null would not use it.
        Assert.True(Selected == null);
    }

    [Fact]
    public void AnIllegalMoveChangesNothing()
    {
        Clicks(5, 2, 5, 5);
        Assert.Contains("Move not made", log.ToString());
        Assert.Equal(Opening, Play.Draw());
        Assert.Equal(boardSelecter.initializeAndAllocate(), State);
        Assert.True(Selected == null);
    }

    [Fact]
    public void AClickOnAnOpponentsPieceCapturesIt()
    {
        Clicks(5, 2, 5, 4, 4, 7, 4, 5, 5, 4, 4, 5);
        Assert.Contains("Move from 5 4 to 4 5", log.ToString());
        // Each drawn line is nine characters with its newline, so 9 * 3 + 3 is row 3 (rank 5),
        // column 3 (file d), the square d5.
        Assert.Equal('P', Play.Draw()[9 * 3 + 3]);
        // 32 pieces less the captured black pawn; newlines are not letters.
        Assert.Equal(31, Play.Draw().Count(char.IsLetter));
        Assert.Equal(EngineTests.Draw(State), Play.Draw());
    }

    [Fact]
    public void AClickOnAnOwnPieceSelectsItInstead()
    {
        Clicks(5, 2, 4, 2);
        Assert.Contains("Move not made", log.ToString());
        Assert.Equal(Opening, Play.Draw());
        Assert.Equal("WhitePawn4", Selected.name);
    }
}
