/*
 * Concrete Vuforia component that inherits everything from CloudRecoAbstractBehaviour and adds
 * nothing.
 */
namespace Vuforia
{
	public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
	{
	}
}
