/*
 * Plain profile record for the player or a friend.
 */
namespace com.evvidor.social
{
  using UnityEngine;


  public class UserInfo
  {
    public string uid;
    public string firstName;
    public string lastName;
    public string avatarUrl;
    public bool isAppFriend;
  }
}
