namespace Dallatix
{
    /// <summary>
    /// Actions returning an int value
    /// </summary>
    /// <returns>int value of action</returns>
    internal delegate int IntAction();
}
