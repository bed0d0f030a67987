{"appID":"example","intervalSec":[1,1,1,1,1,1,1,1,1,1],"resumeExpire":1,
"order":[
{"id":"o1","name":"interstitial","adNetwork":"AdMob","adType":"Interstitial","key1":"ca-app-pub-3940256099942544/1033173712","refreshTime":60,"enable":1,"weight":1},
{"id":"o2","name":"video","adNetwork":"AdMob","adType":"VideoAd","key1":"ca-app-pub-3940256099942544/5224354917","refreshTime":0,"enable":1,"weight":1},
{"id":"o3","name":"banner","adNetwork":"AdMob","adType":"Banner","key1":"ca-app-pub-3940256099942544/6300978111","refreshTime":0,"enable":1,"weight":1}],
"zone":[
{"id":"z1","name":"start","condition":"start","trigger":"in","explicitOrder":[{"orderId":"o1","weight":1}],"delay":1,"enable":1},
{"id":"z2","name":"resume","condition":"resume","trigger":"in","adTypeFilter":["Interstitial"],"adNetworkFilter":["AdMob"],"delay":0,"enable":1},
{"id":"z3","name":"stage","condition":"stage","trigger":"in","explicitOrder":[{"orderId":"o1","weight":1}],"delay":0,"enable":1},
{"id":"z4","name":"shop","condition":"shop","trigger":"in","adTypeFilter":["VideoAd"],"adNetworkFilter":["AdMob"],"delay":0,"enable":1},
{"id":"z5","name":"lobby","condition":"lobby","trigger":"in","explicitOrder":[{"orderId":"o3","weight":1}],"delay":0,"enable":1},
{"id":"z6","name":"result interstitial","condition":"result","trigger":"in","group":"g1","explicitOrder":[{"orderId":"o1","weight":1}],"delay":0,"enable":1},
{"id":"z7","name":"result video","condition":"result","trigger":"in","group":"g1","explicitOrder":[{"orderId":"o2","weight":1}],"delay":0,"enable":1}],
"zoneGroup":[{"id":"g1","name":"result","zoneList":[{"zoneId":"z6","weight":1},{"zoneId":"z7","weight":1}]}]}
