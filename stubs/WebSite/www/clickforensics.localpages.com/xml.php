<?xml version="1.0"?>
<dsxout>
<results>
<listing><title>Billiard Hall</title><description>Play pool near you</description><redirect>http://ads.example/hall</redirect><bid>0.40</bid><url>www.hall.example</url><img>http://ads.example/hall.gif</img></listing>
</results>
</dsxout>
