using System;
using System.Text;
using Xunit;

/// <summary>
/// The engine's rules, through chess.dll as boardSelecter declares it. Moves are written as
/// squares, file letter then rank: "e2e4"; the file 'i' is the ninth, off the board.
/// </summary>
public class EngineTests
{
    static boardSelecter.boardState Move(boardSelecter.boardState state, string move)
    {
        return boardSelecter.unityMove(state, move[0] - 'a' + 1, move[1] - '0', move[2] - 'a' + 1, move[3] - '0');
    }

    /// <summary>
    /// A refusal as the scripts judge it: both colour totals unchanged.
    /// </summary>
    static bool Refused(boardSelecter.boardState before, boardSelecter.boardState after)
    {
        return after.whiteTotalBitmap == before.whiteTotalBitmap && after.blackTotalBitmap == before.blackTotalBitmap;
    }

    static boardSelecter.boardState PlayFromOpening(string moves)
    {
        boardSelecter.boardState state = boardSelecter.initializeAndAllocate();
        foreach (string move in moves.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            boardSelecter.boardState next = Move(state, move);
            Assert.False(Refused(state, next), move);
            state = next;
        }
        return state;
    }

    /// <summary>
    /// Eight lines, rank 8 first, in the letters that examples/Play draws.
    /// </summary>
    internal static string Draw(boardSelecter.boardState s)
    {
        ulong[] bitmaps =
        {
            s.whiteKingBitmap, s.whiteQueenBitmap, s.whiteRookBitmap, s.whiteBishopBitmap, s.whiteKnightBitmap,
            s.whitePawnBitmap, s.blackKingBitmap, s.blackQueenBitmap, s.blackRookBitmap, s.blackBishopBitmap,
            s.blackKnightBitmap, s.blackPawnBitmap,
        };
        StringBuilder text = new StringBuilder();
        for (int rank = 7; rank >= 0; rank--)
        {
            for (int square = 8 * rank; square < 8 * rank + 8; square++)
            {
                char letter = '.';
                for (int k = 0; k < bitmaps.Length; k++)
                {
                    if ((bitmaps[k] & (1UL << square)) != 0)
                    {
                        letter = "KQRBNPkqrbnp"[k];
                    }
                }
                text.Append(letter);
            }
            text.Append('\n');
        }
        return text.ToString();
    }

    [Theory]
    [InlineData("", "e7e5", false)] // white moves first
    [InlineData("e2e4", "d2d4", false)] // then the turn passes
    [InlineData("", "a1a3", false)] // a slider stops at a piece
    [InlineData("", "g1f3", true)] // a knight jumps
    [InlineData("", "b1d2", false)] // no capture of an own piece
    [InlineData("c2c4 e7e6 d2d4 f8b4", "h2h3", false)] // the king stays in check
    [InlineData("c2c4 e7e6 d2d4 f8b4", "b1c3", true)] // the check is blocked
    [InlineData("e2e4 b7b6 g2g3 c8a6 f1h3 b8c6 g1f3 g8f6", "e1g1", false)] // castling across f1, attacked
    [InlineData("e2e4 a7a6 e4e5 d7d5 h2h3 h7h6", "e5d6", false)] // en passant only right after the pawn's move
    [InlineData("", "b1i2", false)] // off the board, though bit 16 would be a3
    public void AcceptsOnlyLegalMoves(string moves, string tried, bool accepted)
    {
        boardSelecter.boardState before = PlayFromOpening(moves);
        boardSelecter.boardState after = Move(before, tried);
        Assert.Equal(accepted, !Refused(before, after));
        if (!accepted)
        {
            Assert.Equal(before, after);
        }
    }

    [Theory]
    [InlineData("e2e4 e7e5 g1f3 b8c6 f1c4 f8c5", "e1g1", "g1K f1R h1. e1.")]
    [InlineData("e2e4 a7a6 e4e5 d7d5", "e5d6", "d6P d5. e5.")]
    [InlineData("h2h4 g7g5 h4g5 h7h6 g5h6 a7a6 h6h7 a6a5", "h7g8", "g8Q h7.")]
    public void MovesWhatTheRulesMove(string moves, string tried, string squares)
    {
        string board = Draw(Move(PlayFromOpening(moves), tried));
        foreach (string square in squares.Split(' '))
        {
            Assert.Equal(square[2], board[9 * ('8' - square[1]) + square[0] - 'a']);
        }
    }
}
