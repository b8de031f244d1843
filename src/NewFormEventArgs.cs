/*
 * Carries the album Type to create and an optional template string, null when the caller omits it.
 */
using System;

namespace SAS {
    public class NewFormEventArgs : EventArgs {
        public Type AlbumType { get; set; }
        public string Template { get; set; }
        public NewFormEventArgs(Type albumType, string template=null) {
            AlbumType = albumType;
            Template = template;
        }
    }
}
