public static class MyExtension
{
    /// <summary>
    /// Decoded JSON numbers come as double; this turns them (or any convertible value) into an int.
    /// </summary>
    public static int ToInt(this object value)
    {
        return System.Convert.ToInt32(value);
    }
}
