using UnityEngine;
 using System;
/// <summary>
/// Put on every piece; a click either finishes a move onto this piece's square or selects this
/// piece.
/// </summary>
public class Selecter : MonoBehaviour
{
    public int xPos;
    public int yPos;
    public GameObject board;
    // Start is called before the first frame update
    void Start()
    {
        // Reads the square from the spawn position once; pieces are recreated after each move, so
        // it never needs refreshing.
        updatePosition();
        board =  GameObject.Find("Board");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnMouseDown()
    {
        // With a piece already selected, clicking another piece asks the engine to move onto that
        // square, which is how captures are entered.
        if (board.GetComponent<BoardState>().selectedPiece!=null)
        {
            boardSelecter.boardState trialMove = boardSelecter.unityMove(board.GetComponent<boardSelecter>().currentState, 
                board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().xPos,
                board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().yPos,
                xPos, yPos);
            if (trialMove.whiteTotalBitmap==board.GetComponent<boardSelecter>().currentState.whiteTotalBitmap && 
            trialMove.blackTotalBitmap==board.GetComponent<boardSelecter>().currentState.blackTotalBitmap)
            {
                Debug.Log("Move not made");
            }
            else
            {
                Debug.Log("Move from " + board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().xPos +" "+
                board.GetComponent<BoardState>().selectedPiece.GetComponent<Selecter>().yPos +
                " to " + xPos + " " + yPos);
                board.GetComponent<boardSelecter>().currentState = trialMove;
                board.GetComponent<boardSelecter>().destroyPieces();
                board.GetComponent<boardSelecter>().instantiatePieces(board.GetComponent<boardSelecter>().currentState);
            }
        }
        // Selects this piece either way; after a move the redraw has destroyed it, so from the end
        // of the frame the selection counts as none.
        board.GetComponent<BoardState>().selectedPiece = gameObject;
        Debug.Log("Selected " + gameObject.name);
    }

    /// <summary>
    /// Rounds world position to a whole square index on the 1 to 8 scale.
    /// </summary>
    void updatePosition()
    {
        xPos = (int) Math.Round(gameObject.transform.position.x);
        yPos = (int) Math.Round(gameObject.transform.position.y);
    }
}
