using System;

/// <summary>
/// An award's first section: amounts of coins, items, weapons, chests, level, VIP, drones and event coins; zero
/// means none.
/// </summary>
[Serializable]
public class Set1
{
    public int coin;
    public int B;
    public int DanB;
    public int DanP;
    public int Heart;
    public int Bomb;
    public int Shield;
    public int SungDo;
    public int SungXanh;
    public int SungVang;
    public int SungDuoi;
    public int SungLaser;
    public int SungLan;
    public int SungXuyen;
    public int SungHaiTac;
    public int SungHuyDiet;
    public int Sung10;
    public int pice;
    public int normalChest;
    public int epicChest;
    public int level;
    public int Vip;
    public int VipPoint;
    public int Drone1;
    public int Drone2;
    public int Drone3;
    public int Drone4;
    public int Drone5;
    public int Drone6;
    public int Drone7;
    public int eventCoin;
}
