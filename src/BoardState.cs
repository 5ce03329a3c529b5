/*
 * Sets up the starting position at scene start and tracks which piece the player has picked. It
 * clones template pieces found by name in the scene and places each at x = file 1 to 8, y = rank 1
 * to 8, z = -2, with white on ranks 1 and 2 and black on ranks 7 and 8. Each clone is parented
 * under this object, so boardSelecter.destroyPieces on the same object can later remove it.
 */
using UnityEngine;

public class BoardState : MonoBehaviour
{
    /// <summary>
    /// Holds the piece clicked last. Selecter.OnMouseDown sets it to the clicked piece, and
    /// boardSelecter.OnMouseDown resets it to null after any board click, so a non-null value makes
    /// the next click a move target.
    /// </summary>
    public GameObject selectedPiece;
    // Start is called before the first frame update
    void Start()
    {
        // i runs from 1 to 8 so that x matches the 1-based file. A square (x, y) is bit
        // (y-1)*8+(x-1) in boardSelecter's masks; for example, (5,2) is bit 12.
        for (int i = 1; i<=8; i++)
        {   GameObject pawn = Instantiate(GameObject.Find("WhitePawn"), new Vector3(i, 2, -2),
            Quaternion.identity, gameObject.transform);
             // The suffix only labels the clone. Selecter takes the square from the rounded
             // transform position, not from this name.
             pawn.name="WhitePawn" + i;
        }
        //Whites from 1 to 8
        GameObject whiteRook1 = Instantiate(GameObject.Find("WhiteRook"), new Vector3(1, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteRook1.name="WhiteRook1";
        GameObject whiteBishop1 = Instantiate(GameObject.Find("WhiteBishop"), new Vector3(3, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteBishop1.name="WhiteBishop1";
        
        GameObject whiteKnight1 = Instantiate(GameObject.Find("WhiteKnight"), new Vector3(2, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteKnight1.name="WhiteKnight1";
        
        GameObject whiteQueen = Instantiate(GameObject.Find("WhiteQueen"), new Vector3(4, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteQueen.name="WhiteQueen1";
        
        // King at x = 5 and queen at x = 4 sit on bits 4 and 3, where instantiatePieces would also
        // draw them.
        GameObject whiteKing = Instantiate(GameObject.Find("WhiteKing"), new Vector3(5, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteKing.name="WhiteKing1";
        
        GameObject whiteRook2 = Instantiate(GameObject.Find("WhiteRook"), new Vector3(8, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteRook2.name="WhiteRook2";
        
        GameObject whiteBishop2 = Instantiate(GameObject.Find("WhiteBishop"), new Vector3(6, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteBishop2.name="WhiteBishop2";
        
        GameObject whiteKnight2 = Instantiate(GameObject.Find("WhiteKnight"), new Vector3(7, 1, -2),
            Quaternion.identity, gameObject.transform);
        whiteKnight2.name="WhiteKnight2";

        
        //Blacks from 1 to 8
        for (int i = 1; i<=8; i++)
        {
            GameObject blackPawn = Instantiate(GameObject.Find("BlackPawn"), new Vector3(i, 7, -2),
            Quaternion.identity, gameObject.transform);
            blackPawn.name="BlackPawn" + i;
        }
        
        GameObject blackRook1 = Instantiate(GameObject.Find("BlackRook"), new Vector3(1, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackRook1.name="BlackRook1";
        
        GameObject blackBishop1 = Instantiate(GameObject.Find("BlackBishop"), new Vector3(3, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackBishop1.name="BlackBishop1";
        
        GameObject blackKnight1 = Instantiate(GameObject.Find("BlackKnight"), new Vector3(2, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackKnight1.name="BlackKnight1";
        
        GameObject blackQueen = Instantiate(GameObject.Find("BlackQueen"), new Vector3(4, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackQueen.name="BlackQueen1";
        
        GameObject blackKing = Instantiate(GameObject.Find("BlackKing"), new Vector3(5, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackKing.name="BlackKing1";
        
        GameObject blackRook2 = Instantiate(GameObject.Find("BlackRook"), new Vector3(8, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackRook2.name="BlackRook2";
        
        GameObject blackBishop2 = Instantiate(GameObject.Find("BlackBishop"), new Vector3(6, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackBishop2.name="BlackBishop2";

        GameObject blackKnight2 = Instantiate(GameObject.Find("BlackKnight"), new Vector3(7, 8, -2),
            Quaternion.identity, gameObject.transform);
        blackKnight2.name="BlackKnight2";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
