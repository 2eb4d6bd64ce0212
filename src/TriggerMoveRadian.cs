/// <summary>
/// The curve mover (brush "PathTrigger_MoveCurve"): a PathTrigger whose "model" points lie on an
/// arc; the ball is carried along the curve through them.
/// </summary>
public class TriggerMoveRadian : PathTrigger
{
}
