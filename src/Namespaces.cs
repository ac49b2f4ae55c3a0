// Namespaces the battle's files import without using anything from them yet; each holds a marker
// so that the using directive finds it.
namespace Assets.Scripts.BattleSystem { static class NamespaceMarker { } }
namespace Battle { static class NamespaceMarker { } }
namespace Battle.Object { static class NamespaceMarker { } }
namespace MyUxRD { static class NamespaceMarker { } }
namespace RandomExtension { static class NamespaceMarker { } }
namespace RandomExtension.Collections { static class NamespaceMarker { } }
namespace WizardTool { static class NamespaceMarker { } }

namespace CoreSystem.Expander {
	/// <summary>What a button passes with its click (BattleControl.ReturnSelect); no member read yet.</summary>
	public class ButtonEventData { }
}

namespace MyExtension {
	/// <summary>TextMeshPro text with sprites; imported with using static, nothing used yet.</summary>
	public static class MyTMPWithSprite { }
}
