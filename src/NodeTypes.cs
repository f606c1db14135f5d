/// <summary>
/// Three kinds a node can be: Path, Wall or Air.
/// </summary>
public enum NodeTypes
{
    Path,
    Wall,
    Air
}
