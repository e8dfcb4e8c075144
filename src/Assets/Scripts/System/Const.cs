/*
 * Holds static game text and data tables, read by other classes through the type name with no
 * instance state. Besides the name and comment lists, it keeps sound keys, level hints, lost-game
 * messages and three tutorial tables keyed 1 to 4.
 */
using System.Collections.Generic;
using UnityEngine;

public class Const : MonoBehaviour
{
    public static List<string> guestNames = new List<string>
    {
        "王铁蛋",
"李铁锤",
"马狗毛",
"宇智波闰土",
"超级凶鸭",
"二号葫芦娃",
"徐荷花",
"钢铁大侠",
"派大星",
"拉粑粑小魔仙",
"幼儿园一姐",
"捧猫少女",
"地表最萌",
"胖虎先生",
"银河小铁骑",
"超烦蜘蛛侠",
"剪到手爱德华",
"人间荒糖",
"小猪佩驴",
"青春喂了作业",
"浪味仙女",
"咸蛋黄锅巴",
"隐形的鸡翅膀",
"诺贝尔可爱奖",
"公孙离子烫",
"孙尚香蕉",
"精神小妞",
"月亮邮递员",
"百变少女猪刚鬣",
"小新没蜡笔",
"萝莉啰嗦",
"百事可爱",
"古tm黑暗之神",
"迪士尼在逃公主",
    };
    
    /// <summary>
    /// Comment strings for a win. As a static List they can be changed at runtime, unlike the const
    /// keys below.
    /// </summary>
    public static List<string> WinComment = new List<string>
    {
        "我这颗小珍珠就快要被抓去做奶茶了。",
"奶茶这种东西喝多了也没意思，每天早中晚三杯刚刚好。",
"如果喝水都会长胖的话为什么不喝奶茶呢？",
"午餐加鸡腿，奶茶最大杯。",
"芋圆、燕麦、仙草、椰果、红豆......",
"奶茶喝多了也会伤身体的，千万不要贪杯哦！",
"如果我猜的没错的话，喝完我这一杯，你还有三杯吧！",
"奶茶浪潮传入台湾，人将木薯粉做的粉圆，加入了奶茶中，将其改名为珍珠奶茶。",
"旋沫翻成碧玉池，添酥散作琉璃眼。",
"好喝，很秀但没必要。",
"味道真的不错，馋哭隔壁小孩子。",
"喝杯黑糖奶茶。提下神，一下就没事了！",
"奶制品经由西域的胡人，带进国际大都市长安，并与茶叶发生了历史性的大碰撞。",
"货真价实！在家不二的首选。",
"非常好喝，喝完以后满状态！",
"你若安好，便是晴天！不管怎么样，你都一如既往的支持你！",
"跟个风!我想要秋天第一杯奶茶！",
"喝杯黑糖奶茶。提下神，一下就没事了！",
"一直很尊重奶茶 没去冰 没少糖 没少喝。",
"别看我这个人平时不太会说话，想喝奶茶的时候可是无所不能的。",
"每天喝8杯水很难，但是喝8杯奶茶，只需要你一句，我请你喝。",
"一天不端奶茶杯，孤独一生没人追。",
"今天风挺大的，本来想去健身房的，被吹来了奶茶店。",
"恋爱可以慢慢谈，奶茶必须马上喝。",
"请我喝奶茶等于让我变成胖猪，你难道不想让你最好的朋友变成和你一样的物种吗？",
"我对朋友的最基本要求：我冬天难过时，给我一杯热奶茶，我夏天难过时，给我一杯冰奶茶。",
"对象没有不要紧，奶茶不喝要伤心。",
"多冰三分糖，给我满上！！",
"其实我是一个珍珠蚌，但是现在我嘴里没有珍珠了，所以你可以给我买杯珍珠奶茶吗。",
    };

    /// <summary>
    /// Sound keys handed to Sound.Instance.PlaySfx; FinishWindow uses S_Win and S_Lose. Editing a
    /// value changes which sound is requested.
    /// </summary>
    public const string S_PickUp = "拾取";
    public const string S_Connect = "Connect";
    public const string S_Win = "Win";
    public const string S_Lose = "Lose";
    public const string S_Run = "行驶";

    /// <summary>
    /// Holds three hints, one fewer than the four tutorial steps keyed below.
    /// </summary>
    public static List<string> levelHint = new List<string>
    {
        "随指引线滑动，让外卖小哥完成配送。",
        "一定要拿了奶茶才能去见顾客哟！",
        "外卖小哥可不止一杯奶茶要送。",
    };

    /// <summary>
    /// Keyed by tutorial step 1 to 4. Each path is a run of integer grid points, each one step
    /// horizontally or vertically from the previous point; for example, step 1 goes from (1,2) to
    /// (2,2) to (3,2).
    /// </summary>
    public static Dictionary<int, List<Vector2>> tutorialPath = new Dictionary<int, List<Vector2>>
    {
        //第一次点启动
        {1,new List<Vector2>{ new Vector2(1, 2), new Vector2(2, 2), new Vector2(3, 2)} },
        //拿取物品
        { 2,new List<Vector2>{ new Vector2(1, 2), new Vector2(2, 2), new Vector2(2,3),new Vector2(2,4), new Vector2(3, 4) } },
        //躲开障碍
        { 3,new List<Vector2>{
            new Vector2(1, 1), new Vector2(1, 2), new Vector2(2, 2),
            new Vector2(2, 3), new Vector2(2, 4), new Vector2(1, 4),
            new Vector2(1, 5)} },
        //路线修正能力：可能需要修正
        {4,new List<Vector2>{
            new Vector2(1, 1), new Vector2(1, 2), new Vector2(2, 2),
            new Vector2(3, 2), new Vector2(3, 3), new Vector2(2, 3),
            new Vector2(1, 3), new Vector2(1, 4),new Vector2(1, 5)} },

    };

    /// <summary>
    /// Per-step positions on half-integer coordinates, such as (1.5,2.5), which sit half a unit off
    /// the integer path points.
    /// </summary>
    public static Dictionary<int, List<Vector2>> tutorialElement = new Dictionary<int, List<Vector2>>
    {
        //第一次点启动
        {1, new List<Vector2> { new Vector2(1.5f, 2.5f), new Vector2(2.5f, 2.5f)} },
        //拿取物品
        { 2, new List<Vector2> { new Vector2(1.5f, 2.5f), new Vector2(2.5f, 3.5f),} },
        //躲开障碍
        {3, new List<Vector2>{ new Vector2(1.5f, 1.5f), new Vector2(1.5f, 2.5f),
            new Vector2(2.5f, 3.5f), new Vector2(1.5f, 4.5f) } },
        //路线修正能力：可能需要修正
        {4,  new List<Vector2>{ new Vector2(1.5f, 1.5f), new Vector2(2.5f, 3.5f),
            new Vector2(1.5f, 2.5f), new Vector2(1.5f, 4.5f)} },

    };

    /// <summary>
    /// For each step, holds as many points as tutorialElement does (2, 2, 4 and 4), mixing whole
    /// and half coordinates.
    /// </summary>
    public static Dictionary<int, List<Vector2>> tutorialElementStreetpos = new Dictionary<int, List<Vector2>>
    {
        //第一次点启动
        {1, new List<Vector2> { new Vector2(1.5f, 2f), new Vector2(3f, 2f)} },
        //拿取物品
        { 2, new List<Vector2> { new Vector2(1.5f, 2f), new Vector2(2.5f, 4f)} },
        //躲开障碍
        {3, new List<Vector2>{ new Vector2(1.5f, 2f), new Vector2(2f, 2.5f),
            new Vector2(2f, 3.5f), new Vector2(1f, 4.5f) } },
        //路线修正能力：可能需要修正
        {4,  new List<Vector2>{ new Vector2(1f, 1.5f), new Vector2(2.5f, 3f),
            new Vector2(1.5f, 3f), new Vector2(1f, 4.5f)} },

    };

    /// <summary>
    /// Loss messages are static fields rather than const, so unlike S_Win they are not compile-time
    /// constants.
    /// </summary>
    public static string LostComment_Tea = "一次只能携带一杯奶茶，第二杯也并不半价。";
    public static string LostComment_People = "需要带一杯奶茶送给顾客。";
    public static string LostComment_RunEnd = "你迷失在了人山人海的街道上";
}
