// Stand-in for the phone-contacts addon (iFruit): contacts the script adds, raised when the player dials them.
// Dialling a contact by name is the host's part (the start example and the tests call Dial).
using System;
using System.Collections.Generic;

namespace iFruitAddon2
{
    public delegate void ContactSelectedEvent(iFruitContactCollection sender, iFruitContact selected);

    public class iFruitContact
    {
        public iFruitContact(string name, int index) { Name = name; }

        public event ContactSelectedEvent Selected;
        internal string Name { get; }

        internal void OnSelected(iFruitContactCollection sender) { Selected?.Invoke(sender, this); }
    }

    public class iFruitContactCollection : List<iFruitContact>
    {
        static readonly List<iFruitContactCollection> all = new List<iFruitContactCollection>();
        readonly List<string> dialled = new List<string>();

        public iFruitContactCollection() { all.Add(this); }

        /// <summary>The player dials a contact; its Selected is raised at the next Update.</summary>
        public static void Dial(string name)
        {
            foreach (iFruitContactCollection contacts in all) contacts.dialled.Add(name);
        }

        /// <summary>Raises Selected for each contact dialled since the last Update.</summary>
        public void Update()
        {
            List<string> names = new List<string>(dialled);
            dialled.Clear();
            foreach (string name in names)
                Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))?.OnSelected(this);
        }

        internal static void Reset() { all.Clear(); }
    }
}
