// Stand-in for the Prime31 plugins: only their namespace, which EconomyTutorial imports and never uses.
namespace Prime31
{
}
