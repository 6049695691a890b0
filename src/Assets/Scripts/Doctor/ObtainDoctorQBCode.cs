using UnityEngine;
using LitJson;
using UnityEngine.UI;
using Selbenex;

public class ObtainDoctorQBCode : SelbenexView {

}
