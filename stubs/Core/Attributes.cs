// Stand-in for the BR.Core.Attributes of the host program's Core.dll: the attributes that the
// activities use to describe themselves to the studio, with the constructor forms they call.
using System;

namespace BR.Core.Attributes
{
    public class ScreenNameAttribute : Attribute { public ScreenNameAttribute(string name) { } }
    public class RepresentationAttribute : Attribute { public RepresentationAttribute(string text) { } }
    public class PathAttribute : Attribute { public PathAttribute(string path) { } }
    public class IconAttribute : Attribute { public IconAttribute(string uri) { } }
    public class DescriptionAttribute : Attribute { public DescriptionAttribute(string text) { } }
    public class IsRequiredAttribute : Attribute { public IsRequiredAttribute(bool value) { } }
    public class IsFilePathChooserAttribute : Attribute { public IsFilePathChooserAttribute(bool value) { } }

    public class IsOutAttribute : Attribute
    {
        public IsOutAttribute(bool value) { }
        public IsOutAttribute(bool value, bool second) { }
    }
}
