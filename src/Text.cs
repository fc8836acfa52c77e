using System.Text;

/// <summary>
/// String helpers.
/// </summary>
public static class Text
{
    /// <summary>
    /// Joins the values' texts in order; a null value adds nothing.
    /// </summary>
    public static string Str(params object[] values)
    {
        StringBuilder sb = new StringBuilder();
        foreach (object value in values)
        {
            if (value != null)
                sb.Append(value);
        }
        return sb.ToString();
    }
}
