public enum BIRD_TASK
{
    IDLE,
    WANDER,
    GOTO_ANCHOR
}
