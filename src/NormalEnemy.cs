/// <summary>
/// A still enemy (or midground piece): its "death" collider does the work.
/// </summary>
public class NormalEnemy : BaseEnemy
{
}
