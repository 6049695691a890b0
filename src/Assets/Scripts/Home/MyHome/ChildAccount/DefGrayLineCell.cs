using UnityEngine;
using Selbenex;

public class DefGrayLineCell : SelbenexCachedListViewItem
{

}
