/*
 * Declares a public update manager class with no members, fields or behavior.
 */
using System.Net.Http;
using System.Windows;
using Velopack;
using Velopack.Sources;
namespace Backoffice.Managers;

public class BackgroundUpdateManager
{
}
