/*
 * chess.dll, the engine that boardSelecter calls: it judges a move by the rules of chess and
 * returns the state after it. Bit i of a bitmap is file i%8+1, rank i/8+1.
 */
#include <stdint.h>
#include <stdlib.h>

#ifdef _WIN32
#define EXPORT __declspec(dllexport)
#else
#define EXPORT
#endif

/* Laid out as boardSelecter.boardState, field for field. */
typedef struct
{
    /* Bit 0: black to move; bits 1 to 4: the castling rights; bits 5 to 8: en passant file + 1. */
    uint16_t auxData;
    union
    {
        struct
        {
            uint64_t blackTotalBitmap;
            uint64_t whiteTotalBitmap;
            uint64_t whitePawnBitmap;
            uint64_t blackPawnBitmap;
            uint64_t whiteRookBitmap;
            uint64_t blackRookBitmap;
            uint64_t whiteBishopBitmap;
            uint64_t blackBishopBitmap;
            uint64_t whiteKnightBitmap;
            uint64_t blackKnightBitmap;
            uint64_t whiteQueenBitmap;
            uint64_t blackQueenBitmap;
            uint64_t whiteKingBitmap;
            uint64_t blackKingBitmap;
        };
        uint64_t bitmaps[14];
    };
} boardState;

enum { PAWN, ROOK, BISHOP, KNIGHT, QUEEN, KING };

/* Colour c is 0 for white, 1 for black. */
#define PIECES(s, p, c) ((s)->bitmaps[2 + 2 * (p) + (c)])
#define TOTAL(s, c) ((s)->bitmaps[1 - (c)])
#define BIT(sq) (1ULL << (sq))
#define CASTLE(c, side) (1 << (1 + 2 * (c) + (side)))
#define EN_PASSANT_SHIFT 5

static const uint64_t openingBitmaps[6] = { 0xFF00ULL, 0x81ULL, 0x24ULL, 0x42ULL, 0x08ULL, 0x10ULL };

static int pieceAt(const boardState *s, int c, int sq)
{
    for (int p = PAWN; p <= KING; p++)
    {
        if (PIECES(s, p, c) & BIT(sq))
        {
            return p;
        }
    }
    return -1;
}

static int sign(int n)
{
    return (n > 0) - (n < 0);
}

/* Whether square to lies on a line from square from, straight or diagonal, with nothing between. */
static int clearLine(const boardState *s, int from, int to, int diagonal)
{
    int df = to % 8 - from % 8, dr = to / 8 - from / 8;
    if (diagonal ? abs(df) != abs(dr) : df != 0 && dr != 0)
    {
        return 0;
    }
    int step = 8 * sign(dr) + sign(df);
    for (int sq = from + step; sq != to; sq += step)
    {
        if ((s->blackTotalBitmap | s->whiteTotalBitmap) & BIT(sq))
        {
            return 0;
        }
    }
    return 1;
}

/* Whether piece p of colour c on from attacks to. */
static int attacks(const boardState *s, int c, int p, int from, int to)
{
    int df = abs(to % 8 - from % 8), dr = to / 8 - from / 8;
    switch (p)
    {
    case PAWN:
        return df == 1 && dr == (c ? -1 : 1);
    case KNIGHT:
        return df * abs(dr) == 2;
    case BISHOP:
    case ROOK:
        return clearLine(s, from, to, p == BISHOP);
    case QUEEN:
        return clearLine(s, from, to, 1) || clearLine(s, from, to, 0);
    default:
        return df <= 1 && abs(dr) <= 1;
    }
}

static int attacked(const boardState *s, int sq, int by)
{
    for (int from = 0; from < 64; from++)
    {
        int p = pieceAt(s, by, from);
        if (p >= 0 && from != sq && attacks(s, by, p, from, sq))
        {
            return 1;
        }
    }
    return 0;
}

static int inCheck(const boardState *s, int c)
{
    for (int sq = 0; sq < 64; sq++)
    {
        if (PIECES(s, KING, c) & BIT(sq))
        {
            return attacked(s, sq, 1 - c);
        }
    }
    return 0;
}

static void movePiece(boardState *s, int c, int p, int from, int to)
{
    PIECES(s, p, c) &= ~BIT(from);
    PIECES(s, p, c) |= BIT(to);
}

EXPORT boardState initializeAndAllocate(void)
{
    boardState s = { 0 };
    for (int p = PAWN; p <= KING; p++)
    {
        for (int c = 0; c < 2; c++)
        {
            /* Black's pieces mirror white's across the board: rank r becomes rank 7 - r. */
            uint64_t bitmap = openingBitmaps[p];
            PIECES(&s, p, c) = c ? (bitmap & 0xFF) << 56 | (bitmap & 0xFF00) << 40 : bitmap;
            TOTAL(&s, c) |= PIECES(&s, p, c);
        }
    }
    s.auxData = CASTLE(0, 0) | CASTLE(0, 1) | CASTLE(1, 0) | CASTLE(1, 1);
    return s;
}

EXPORT boardState unityMove(boardState currentState, int x0, int y0, int x1, int y1)
{
    boardState *s = &currentState;
    if (x0 < 1 || x0 > 8 || y0 < 1 || y0 > 8 || x1 < 1 || x1 > 8 || y1 < 1 || y1 > 8)
    {
        return currentState;
    }
    int from = 8 * (y0 - 1) + x0 - 1, to = 8 * (y1 - 1) + x1 - 1;
    int c = s->auxData & 1, forward = c ? -8 : 8;
    int p = pieceAt(s, c, from), captured = pieceAt(s, 1 - c, to);
    int enPassantFile = (s->auxData >> EN_PASSANT_SHIFT & 0xF) - 1;
    if (from == to || p < 0 || TOTAL(s, c) & BIT(to))
    {
        return currentState;
    }
    boardState n = currentState;
    int legal;
    if (p == PAWN)
    {
        uint64_t occupied = s->blackTotalBitmap | s->whiteTotalBitmap;
        int passed = enPassantFile == to % 8 && to / 8 == (c ? 2 : 5);
        legal = (to == from + forward && !(occupied & BIT(to)))
            || (to == from + 2 * forward && from / 8 == (c ? 6 : 1)
                && !(occupied & (BIT(to) | BIT(from + forward))))
            || (attacks(s, c, p, from, to) && (captured >= 0 || passed));
        if (passed)
        {
            PIECES(&n, PAWN, 1 - c) &= ~BIT(to - forward);
        }
        if (to / 8 == (c ? 0 : 7))
        {
            PIECES(&n, PAWN, c) &= ~BIT(from);
            p = QUEEN;
        }
    }
    else if (p == KING && from == (c ? 60 : 4) && abs(to - from) == 2)
    {
        int side = to < from, step = side ? -1 : 1, rookFrom = side ? from - 4 : from + 3;
        legal = (s->auxData & CASTLE(c, side)) && clearLine(s, from, rookFrom, 0)
            && !attacked(s, from, 1 - c) && !attacked(s, from + step, 1 - c)
            && !attacked(s, to, 1 - c);
        movePiece(&n, c, ROOK, rookFrom, from + step);
    }
    else
    {
        legal = attacks(s, c, p, from, to);
    }
    if (captured >= 0)
    {
        PIECES(&n, captured, 1 - c) &= ~BIT(to);
    }
    movePiece(&n, c, p, from, to);
    n.whiteTotalBitmap = n.blackTotalBitmap = 0;
    for (int q = PAWN; q <= KING; q++)
    {
        for (int k = 0; k < 2; k++)
        {
            TOTAL(&n, k) |= PIECES(&n, q, k);
        }
    }
    if (!legal || inCheck(&n, c))
    {
        return currentState;
    }
    /* A move from or onto a king's or rook's square ends the rights that it stands for. */
    for (int k = 0; k < 2; k++)
    {
        int king = k ? 60 : 4;
        int squares[2] = { from, to };
        for (int i = 0; i < 2; i++)
        {
            if (squares[i] == king || squares[i] == king + 3)
            {
                n.auxData &= ~CASTLE(k, 0);
            }
            if (squares[i] == king || squares[i] == king - 4)
            {
                n.auxData &= ~CASTLE(k, 1);
            }
        }
    }
    n.auxData &= ~(0xF << EN_PASSANT_SHIFT);
    if (p == PAWN && abs(to - from) == 16)
    {
        n.auxData |= (to % 8 + 1) << EN_PASSANT_SHIFT;
    }
    n.auxData ^= 1;
    return n;
}
