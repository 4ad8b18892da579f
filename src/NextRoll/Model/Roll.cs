/*
 * A saved roll value, keyed by an auto-numbered dID.
 */
using SQLite;

namespace NextRoll.Model;

public class Roll
{
	[PrimaryKey, AutoIncrement]
	public int dID { get; set; }

	public int Rollvalue { get; set; }
}
