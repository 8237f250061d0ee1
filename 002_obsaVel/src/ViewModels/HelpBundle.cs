/*
 * Carries hints and a help view type to HelpViewModel; both are set only in the constructor.
 */
using System.Collections.Generic;

namespace obsaVel.ViewModels
{
    public class HelpBundle : Bundle
    {
        public List<HelpHint> Hints { get; private set; }

        public HelpViewType HelpType { get; private set; }

        public HelpBundle(List<HelpHint> hints, HelpViewType helpType)
        {
            Hints = hints;
            HelpType = helpType;
        }
    }
}
