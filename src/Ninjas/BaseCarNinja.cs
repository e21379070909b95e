/*
 * Common abstract base for car ninjas, passing their type upward.
 */
namespace CarWasher.Ninjas
{
	public abstract class BaseCarNinja : Ninja
	{
		public BaseCarNinja(NinjaType type) : base(type)
		{
		}
	}
}
