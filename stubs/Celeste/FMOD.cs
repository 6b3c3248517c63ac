// Stand-in for the FMOD audio library: no sound, only the music clock that the mod reads.
namespace FMOD;

public enum RESULT {
    OK,
    ERR_INVALID_PARAM,
    ERR_STUDIO_NOT_LOADED
}

public enum TIMEUNIT {
    MS = 1
}

// An event's channel group holds one subgroup, which holds the channel that plays the music.
public class ChannelGroup {
    private readonly Studio.EventInstance music;
    private readonly bool top;

    internal ChannelGroup(Studio.EventInstance music, bool top) {
        this.music = music;
        this.top = top;
    }

    public RESULT getGroup(int index, out ChannelGroup group) {
        group = top && index == 0 ? new ChannelGroup(music, false) : null;
        return group == null ? RESULT.ERR_INVALID_PARAM : RESULT.OK;
    }

    public RESULT getChannel(int index, out Channel channel) {
        channel = !top && index == 0 ? new Channel(music) : null;
        return channel == null ? RESULT.ERR_INVALID_PARAM : RESULT.OK;
    }
}

public class Channel {
    private readonly Studio.EventInstance music;

    internal Channel(Studio.EventInstance music) {
        this.music = music;
    }

    public RESULT getPosition(out uint position, TIMEUNIT unit) {
        position = (uint) (music.Seconds * 1000);
        return RESULT.OK;
    }
}
