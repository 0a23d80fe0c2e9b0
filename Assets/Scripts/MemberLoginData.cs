/*
 * Read-only results of a login: a ban status with its end date, and a member ID, registration flag
 * and auth token, each set only through the constructor.
 */
using System;

public class MemberLoginBanData
{
    public MemberLoginBanData(MemberStatusType memberStatusType, DateTime endDate)
    {
        this.memberStatusType = memberStatusType;
        this.endDate = endDate;
    }

    public MemberStatusType memberStatusType { get; private set; }
    public DateTime endDate { get; private set; }
}

public class MemberLoginData
{
    public MemberLoginData(int memberID, bool isRegister, string authToken)
    {
        this.memberID = memberID;
        this.isRegister = isRegister;
        this.authToken = authToken;
    }

    public int memberID { get; private set; }
    public bool isRegister { get; private set; }
    public string authToken { get; private set; }
}
