/// <summary>
/// A vertex of a CircleVertex; nothing in the program reads one.
/// </summary>
public class Vertex
{
}
