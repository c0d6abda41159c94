// Stand-in for the Unity namespaces that src/ names in a using line but takes nothing from.
namespace Unity.Collections { }
namespace UnityEngine.Rendering { }
namespace UnityEngine.Events { }
