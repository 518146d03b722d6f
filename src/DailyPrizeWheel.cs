/*
 * Plain data holders: a prize pairs an item with a count, and a daily set holds four prize slots
 * that start out null.
 */
using UnityEngine;

public class Prize
{
	public BaseItem item;
	public int num;
}

public class DailyPrizes
{
	public Prize[] prizes = new Prize[4];
}
