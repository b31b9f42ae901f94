/*
 * Holds one user's profile as plain get/set properties: an ID, name, age, handedness and seven
 * avatar slot strings. No property validates or converts its value, so nulls, negative ages and
 * any text pass through unchanged, and unset strings stay null.
 */
using System;

public class UserInfo
{
    private int userID;
    private String name;
    private int age;
    private Boolean lefthanded;

    /// <summary>
    /// The avatar slots are independent strings; nothing here ties them to files or checks that a
    /// slot refers to anything, and the three item slots are handled identically by this class.
    /// </summary>
    private String avatarBody;
    private String avatarFace;
    private String avatarHair;
    private String avatarClothes;
    private String avatarItem1;
    private String avatarItem2;
    private String avatarItem3;


    public int UserID
    {
        get { return userID; }
        set { userID = value; }
    }

    public String Name
    {
        get { return name; }
        set { name = value; }
    }

    public int Age
    {
        get { return age; }
        set { age = value; }
    }

    public Boolean Lefthanded
    {
        get { return lefthanded; }
        set { lefthanded = value; }
    }

    public String AvatarBody
    {
        get { return avatarBody; }
        set { avatarBody = value; }
    }

    public String AvatarFace
    {
        get { return avatarFace; }
        set { avatarFace = value; }
    }

    public String AvatarHair
    {
        get { return avatarHair; }
        set { avatarHair = value; }
    }

    public String AvatarClothes
    {
        get { return avatarClothes; }
        set { avatarClothes = value; }
    }

    public String AvatarItem1
    {
        get { return avatarItem1; }
        set { avatarItem1 = value; }
    }

    public String AvatarItem2
    {
        get { return avatarItem2; }
        set { avatarItem2 = value; }
    }

    public String AvatarItem3
    {
        get { return avatarItem3; }
        set { avatarItem3 = value; }
    }


}
