// The root namespace of the in-house library; the types live in its sub-namespaces.
namespace EduUtils
{
}
