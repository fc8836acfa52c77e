// The same response base for the files in the global namespace; in files with
// "using masquerade_netmodule;" this name wins the lookup, so it derives from the protocol's one.
public class ResBase : masquerade_netmodule.ResBase
{
}
