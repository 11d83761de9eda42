namespace Assets.Scripts.FPS
{
    /// <summary>
    /// Behaves as IdleNPC, with its own type.
    /// </summary>
    public class ChatNPC : IdleNPC
    {
        protected override void Start()
        {
            base.Start();
            type = NPCType.Chat;
        }
    }
}
