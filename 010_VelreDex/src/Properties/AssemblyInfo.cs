using System.Runtime.CompilerServices;

// The counter arithmetic (CounterValue, internal) is tested without WPF.
[assembly: InternalsVisibleTo("Tests")]
