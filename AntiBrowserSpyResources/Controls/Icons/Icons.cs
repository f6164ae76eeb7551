namespace AntiBrowserSpyResources.Controls.Icons
{
    /// <summary>Icon of Mozilla Firefox.</summary>
    public class Firefox : IconBase
    {
    }

    /// <summary>Icon of Google Chrome and its channels.</summary>
    public class Chrome : IconBase
    {
    }

    /// <summary>Icon of Internet Explorer.</summary>
    public class IE : IconBase
    {
    }

    /// <summary>Icon of the legacy Microsoft Edge.</summary>
    public class Edge : IconBase
    {
    }

    /// <summary>Icon of Microsoft Edge.</summary>
    public class EdgeChromium : IconBase
    {
    }

    /// <summary>Icon of Apple Safari.</summary>
    public class Safari : IconBase
    {
    }

    /// <summary>Icon of Opera.</summary>
    public class Opera : IconBase
    {
    }

    /// <summary>Icon of t-online.de Browser.</summary>
    public class Telekom : IconBase
    {
    }

    /// <summary>Icon of the system (status pages).</summary>
    public class SystemIcon : IconBase
    {
    }

    /// <summary>Icon of Google Analytics.</summary>
    public class Analytics : IconBase
    {
    }

    /// <summary>Icon of the common security settings.</summary>
    public class CommonSecurity : IconBase
    {
    }

    /// <summary>Icon of cleaning.</summary>
    public class Clean : IconBase
    {
    }
}
