using p5rpc.freecam.Template.Configuration;

namespace p5rpc.freecam.Configuration
{
    public class Config : Configurable<Config>
    {
    }
}
