/// <summary>
/// Thorn shot by a cactus; it knows its shooter.
/// </summary>
public class pThorn : pItem
{
	public pCactusA cactusA;
}
