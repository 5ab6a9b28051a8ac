// The files name `using Autodesk.Bim360.Bax;` (the BAX request pattern) but use no type from it;
// the namespace is declared here so those directives resolve.
namespace Autodesk.Bim360.Bax
{
}
