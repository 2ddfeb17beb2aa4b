/// <summary>
/// Matrix shape, OpenCV type code and Base64 float bytes for JSON storage.
/// </summary>
public class MatModel
{
    public int rows;
    public int cols;
    public string Data;
    public int type;
}
