using DralaZa.Midi;
using SimpleInjector;

namespace DXLog.net.Infrastructure
{
    /// <summary>
    /// The program's service container: one MidiManager, handed out as itself and as IMidiManager.
    /// </summary>
    public static class ContainerManager
    {
        private static Container _instance;
        private static readonly object _lock = new object();

        public static Container Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        Container container = new Container();
                        Registration midi = Lifestyle.Singleton.CreateRegistration<MidiManager>(container);
                        container.AddRegistration<MidiManager>(midi);
                        container.AddRegistration<IMidiManager>(midi);
                        _instance = container;
                    }
                    return _instance;
                }
            }
        }
    }
}
