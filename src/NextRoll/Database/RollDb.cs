/*
 * Keeps rolls in one SQLite file through sqlite-net. The constructor opens the file and creates
 * the Roll table when it is missing, so every later call finds the table.
 */
using NextRoll.Model;
using SQLite;

namespace NextRoll.Database;

public class RollDb
{
	readonly SQLiteConnection _connection;

	public RollDb(string dbPath)
	{
		_connection = new SQLiteConnection(dbPath);
		_connection.CreateTable<Roll>();
	}

	// the oldest saved roll, or null when there is none
	public Roll GetFirstRoll() => _connection.Table<Roll>().OrderBy(roll => roll.dID).FirstOrDefault();

	public int InsertRoll(Roll roll) => _connection.Insert(roll);

	public int DeleteRoll(int id) => _connection.Delete<Roll>(id);

	public int DeleteAllRolls() => _connection.DeleteAll<Roll>();
}
