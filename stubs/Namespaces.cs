// Stand-in for Silverlight's runtime: one type for each namespace that DatePlannerTest imports and calls nothing in.
namespace System.Windows.Ink { public class Stroke { } }
namespace System.Windows.Media.Animation { public class Storyboard { } }
namespace System.Windows.Documents { public class Run { } }
namespace System.Windows.Automation { public class AutomationProperties { } }
namespace System.Windows.Automation.Peers { public class AutomationPeer { } }
namespace System.Windows.Automation.Provider { public interface IInvokeProvider { } }
namespace System.Windows.Resources { public class StreamResourceInfo { } }
