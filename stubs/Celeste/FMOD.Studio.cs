// Stand-in for FMOD Studio's event instance: a music clock that the host advances.
namespace FMOD.Studio;

public class EventInstance {
    private bool started;

    public double Seconds { get; private set; }

    public RESULT start() {
        started = true;
        return RESULT.OK;
    }

    // The host ran a frame: a started event plays on.
    public void Advance(float seconds) {
        if (started) {
            Seconds += seconds;
        }
    }

    // An event that has not started has no channel group yet.
    public RESULT getChannelGroup(out ChannelGroup group) {
        group = started ? new ChannelGroup(this, true) : null;
        return started ? RESULT.OK : RESULT.ERR_STUDIO_NOT_LOADED;
    }
}
