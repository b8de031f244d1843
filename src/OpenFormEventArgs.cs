/*
 * Carries a file name and an option string for open-form handlers, both stored exactly as given.
 */
using System;

namespace SAS {
    public class OpenFormEventArgs : EventArgs {
        public string Filename { get; set; }
        public string Option { get; set; }
        public OpenFormEventArgs(string filename, string option) {
            Filename = filename;
            Option = option;
        }
    }
}
