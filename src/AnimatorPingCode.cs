/// <summary>
/// Codes that animation events send to Body.pingFromAnimator.
/// </summary>
public enum AnimatorPingCode
{
    idle,
    attack1,
    attack2,
    attack3,
    move1,
    move2,
    move3,
    shoot1,
    shoot2,
    shoot3,
    special1,
    special2,
    special3,
    sound1,
    sound2,
    sound3,
    sound4,
    sound5,
    zoom,
    flip,
    clear,
    jumpGround,
    jumpAir,
    fallAir,
    resetTriggers,
}
