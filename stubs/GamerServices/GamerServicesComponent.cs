// Plain stand-in for XNA's GamerServicesComponent: there is no sign-in service here, so the
// component starts and updates without doing anything.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
        }

        public override void Update(GameTime gameTime)
        {
        }
    }
}
