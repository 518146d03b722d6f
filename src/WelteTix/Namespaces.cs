// Namespaces that some files import but that hold nothing the game uses.
namespace WelteTix.Extensions { }
namespace WelteTix.Statistics { }
namespace WelteTix.Asserts { }
namespace WelteTix.Animation { }
namespace WelteTixCloud { }
namespace WeldaTro.Game { }
namespace AssemblyCSharp { }
