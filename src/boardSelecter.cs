/*
 * Connects the scene to a native chess library that holds the position as 64-bit occupancy masks
 * passed by value. Start fetches the initial position. A board click turns the mouse point into a
 * square and, if a piece is selected, asks the library to play the move, then rebuilds every child
 * piece from the returned masks. Bit i of each mask is file i%8 and rank i/8, both counted from 0,
 * shown at x = file+1, y = rank+1.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class boardSelecter : MonoBehaviour
{
    public GameObject board;
    /// <summary>
    /// Sequential layout lets the struct cross into the library by value, so field order and types
    /// must match the library's declaration; reordering or resizing any field would scramble every
    /// mask read back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct boardState
    {
        public ushort auxData;
        public ulong blackTotalBitmap;
        public ulong whiteTotalBitmap;
        public ulong whitePawnBitmap;
        public ulong blackPawnBitmap;
        public ulong whiteRookBitmap;
        public ulong blackRookBitmap;
        public ulong whiteBishopBitmap;
        public ulong blackBishopBitmap;
        public ulong whiteKnightBitmap;
        public ulong blackKnightBitmap;
        public ulong whiteQueenBitmap;
        public ulong blackQueenBitmap;
        public ulong whiteKingBitmap;
        public ulong blackKingBitmap;
    }
    /// <summary>
    /// Takes the from and to squares as 1-to-8 scene coordinates, as Selecter reads them, and
    /// returns a new position.
    /// </summary>
    [DllImport("chess.dll")]
    public static extern boardState unityMove(
        boardState currentState, 
        int x0, int y0, int x1, int y1
    );
    
    [DllImport("chess.dll")]
    public static extern boardState initializeAndAllocate();

    /// <summary>
    /// Replaced only by a unityMove result that changed a total mask, and the pieces are rebuilt
    /// right after to match it.
    /// </summary>
    public boardState currentState;
    unsafe void printAll(boardState* x) { // unsafe because this uses pointers
        char[] boardChars = new char[64];
        // Each square holds '0' unless a piece bit is set.
        for (int i =0; i<64; i++)
        {
            boardChars[i] = '0';
            // Each match overwrites the previous one, so if two masks share a bit the later check
            // wins, with black pawn last.
            if (((x->whiteQueenBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'Q';
            }
            if (((x->whiteKingBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'K';
            }
            if (((x->whiteRookBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'R';
            }
            if (((x->whiteBishopBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'B';
            }
            if (((x->whiteKnightBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'N';
            }
            if (((x->whitePawnBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'P';
            }
            if (((x->blackQueenBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'q';
            }
            if (((x->blackKingBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'k';
            }
            if (((x->blackRookBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'r';
            }
            if (((x->blackBishopBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'b';
            }
            if (((x->blackKnightBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'n';
            }
            if (((x->blackPawnBitmap)&(1UL<<i))!=0)
            {
                boardChars[i] = 'p';
            }
        }
        // Rank 8 is logged first. Each square becomes its own Debug.Log entry, and each rank is
        // followed by a newline entry.
        for (int i =7; i>=0; i--)
        {
            for (int j = 0; j<8; j++)
            {
                Debug.Log(boardChars[(8*i) + j]);
            }
            Debug.Log("\n");
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Must run before any click, since the handlers pass currentState straight to unityMove.
        currentState = initializeAndAllocate();
        // BoardState is fetched through board, so both components are expected on this object.
        board = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnMouseDown()
    {
        float xPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        float yPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;

        // Rounding snaps to the nearest square, so (3.4, 5.6) gives (3, 6). Math.Round sends
        // halves to even, so 2.5 goes to 2 and 3.5 to 4.
        int newX = (int)Math.Round(xPos);
        int newY = (int)Math.Round(yPos);
        if (board.GetComponent<BoardState>().selectedPiece!=null)
        {
            boardState trialMove = unityMove(currentState, 
            board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().xPos,
            board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().yPos,
            newX, newY);
            // Only the two total masks decide success; if neither changed, the move counts as
            // refused and currentState is kept.
            if (trialMove.whiteTotalBitmap==currentState.whiteTotalBitmap && trialMove.blackTotalBitmap==currentState.blackTotalBitmap)
            {
                Debug.Log("Move not made");
            }
            else
            {
                Debug.Log("Move from " + board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().xPos +" "+
                board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().yPos +
                " to " + newX + " " + newY);
                currentState = trialMove;
                destroyPieces();
                instantiatePieces(currentState);
            }
        }
        // Cleared after every board click, moved or not, so the next move needs a fresh piece
        // click.
        board.GetComponent<BoardState>().selectedPiece = null;
    }

    public void destroyPieces()
    {
        // Every child is destroyed, so templates found by name in instantiatePieces must not sit
        // under this object. Destroy takes effect at frame end, so the loop skips no child and old
        // pieces coexist with the rebuilt ones until then.
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void instantiatePieces(boardState state)
    {
        // Each bit is tested in all twelve masks, giving one clone per set bit; for example, bit
        // 12 lands at x = 12%8+1 = 5, y = 12/8+1 = 2. Clones keep Unity's default names.
        for (int i = 0; i<64; i++)
        {
                        if (((state.whiteQueenBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("WhiteQueen"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.whiteKingBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("WhiteKing"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.whiteRookBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("WhiteRook"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.whiteBishopBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("WhiteBishop"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.whiteKnightBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("WhiteKnight"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.whitePawnBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("WhitePawn"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.blackQueenBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("BlackQueen"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.blackKingBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("BlackKing"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.blackRookBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("BlackRook"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.blackBishopBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("BlackBishop"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.blackKnightBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("BlackKnight"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
            if (((state.blackPawnBitmap)&(1UL<<i))!=0)
            {   
                Instantiate(GameObject.Find("BlackPawn"), new Vector3((i%8)+1, (i/8)+1, -2),
                Quaternion.identity, gameObject.transform);
            }
        }
    }
}
