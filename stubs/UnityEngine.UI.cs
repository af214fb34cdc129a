// Stand-in for the engine's UI namespace, which the scripts name but do not use: it is empty.
namespace UnityEngine.UI { }
