// The board on the console: the host's part of Unity and no more. It builds the scene, runs the
// frames, turns each typed click into the OnMouseDown that Unity would send, and prints the pieces
// as text, the renderer's stand-in.
using System;
using System.Text;
using UnityEngine;

public static class Play
{
    static readonly string[] Colours = { "White", "Black" };
    static readonly string[] Types = { "King", "Queen", "Rook", "Bishop", "Knight", "Pawn" };
    const string Letters = "KQRBNPkqrbnp";

    /// <summary>
    /// Builds a fresh scene and ends its first frame, so that every Start runs; returns Board.
    /// </summary>
    public static GameObject BuildScene()
    {
        PlayerLoop.NewScene();
        Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        // The templates stay at the origin, off the board, and not under Board.
        foreach (string colour in Colours)
        {
            foreach (string type in Types)
            {
                new GameObject(colour + type).AddComponent<Selecter>();
            }
        }
        GameObject board = new GameObject("Board");
        board.AddComponent<BoardState>();
        board.AddComponent<boardSelecter>();
        PlayerLoop.EndFrame();
        return board;
    }

    /// <summary>
    /// A click on square x, y (file, rank): OnMouseDown goes to what Unity's ray would hit, the
    /// piece on that square, else Board when the square is on the board; then the frame ends.
    /// </summary>
    public static void Click(int x, int y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        GameObject board = GameObject.Find("Board");
        GameObject hit = x >= 1 && x <= 8 && y >= 1 && y <= 8 ? board : null;
        foreach (Transform piece in board.transform)
        {
            if (Math.Round(piece.position.x) == x && Math.Round(piece.position.y) == y)
            {
                hit = piece.gameObject;
            }
        }
        if (hit != null)
        {
            hit.SendMessage("OnMouseDown");
        }
        PlayerLoop.EndFrame();
    }

    /// <summary>
    /// Eight lines, rank 8 first: a letter for each piece under Board, told by the template's name
    /// that begins its own (KQRBNP white, kqrbnp black), and '.' for an empty square.
    /// </summary>
    public static string Draw()
    {
        char[] squares = new string('.', 64).ToCharArray();
        foreach (Transform piece in GameObject.Find("Board").transform)
        {
            int square = 8 * (8 - (int)Math.Round(piece.position.y)) + (int)Math.Round(piece.position.x) - 1;
            for (int k = 0; k < Letters.Length; k++)
            {
                if (piece.gameObject.name.StartsWith(Colours[k / 6] + Types[k % 6]))
                {
                    squares[square] = Letters[k];
                }
            }
        }
        StringBuilder text = new StringBuilder();
        for (int rank = 0; rank < 8; rank++)
        {
            text.Append(squares, 8 * rank, 8).Append('\n');
        }
        return text.ToString();
    }

    static void Main()
    {
        BuildScene();
        Console.WriteLine(Draw());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && int.TryParse(words[0], out int x) && int.TryParse(words[1], out int y))
            {
                Click(x, y);
                Console.WriteLine(Draw());
            }
        }
    }
}
