/*
 * The result of working on one compression block, with fixed values 0 to 3, from needing more data
 * to a finished finish.
 */
namespace BestHTTP.Decompression.Zlib
{
    #region enum BlockState

    enum BlockState
    {
        // block not completed.  Need more input or more output
        NeedMore = 0,

    // block flush performed
        BlockDone = 1,

    // finish started, need only more output at next deflate
        FinishStarted = 2,

    // finish done, accept no more input or output
    FinishDone = 3
    }
    #endregion

}
